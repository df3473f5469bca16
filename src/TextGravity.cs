/*
 * Copies GameMaster's collected GRAVITY letters into this object's UI text every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextGravity : MonoBehaviour
{
    Text gravityText;
    void Start()
    {
        this.gravityText = this.gameObject.GetComponent<Text>();
    }

    void Update()
    {
        gravityText.text=string.Empty + GameMaster.gm.getGravityText();
    }
}
