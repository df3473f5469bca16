/*
 * Controls the player character. Pressing Fire1 while standing flips gravity and the sprite, and
 * touching a wall trigger makes the next flip possible. Enemy collisions and Escape end the run.
 * Triggers handle pickups: coins score 10 times the multiplier, pills set a 2x to 4x multiplier
 * and a tint for six seconds, stars spawn a coin wave, and letters feed GameMaster's GRAVITY word.
 * A mushroom grows the player by 0.3 for five seconds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Player : MonoBehaviour
{
    public Rigidbody2D rigid;
    public float gravity = 5;
    private bool bottomPosition =true;
    private bool standing = true;
    private bool colorChanged;

    //Effects
    public ParticleSystem stompEffect;
    public GameObject scoretext,multipliertext,starsize,coinwave;
    private string deathSoundName = "deathsound";
    private AudioManager audioManager;

    /// <summary>
    /// Ranges from 1 to 4, and each coin is worth 10 times this value.
    /// </summary>
    private int multiplier = 1;
    private SpriteRenderer mySpriteRenderer;
    private Color blueColor,greenColor,redColor, userColor, pointColor;
    void Start()
    {
        this.rigid = GetComponent<Rigidbody2D>();
        audioManager = AudioManager.instance;
        if (audioManager == null)
        {
            Debug.LogError("GM: No AudioManager found in Scene");
        }
        this.mySpriteRenderer = rigid.GetComponent<SpriteRenderer>();
        // Channels are given in 0 to 255 and divided by 255 into Unity's 0 to 1 range, so 255
        // becomes 1.0.
        this.blueColor = convertToFloatColor(16,89,255);
        this.greenColor = convertToFloatColor(49,233,3);
        this.redColor = convertToFloatColor(232,72,2);
        this.userColor = convertToFloatColor(231,180,114);
    }
    private void Update()
    {
        // A press clears standing, and only a wall trigger sets it again, so the player cannot
        // flip a second time in mid-air.
        if(this.standing && Input.GetButtonDown("Fire1")){
            buttonPress();
            this.standing = false;
        }
        // The gameEnded check keeps Escape from ending a run that is already over.
        if (Input.GetKeyDown(KeyCode.Escape) && !GameMaster.gm.getGameEnded()){
            EndGameRoutine();//Scoreboard etc.
        }
    }

    private void buttonPress(){
        this.bottomPosition = !this.bottomPosition;
        // Negates the current value and then applies it, so the scale alternates -5, 5, -5 on each
        // press.
        gravity *= -1;
        rigid.gravityScale = gravity;
        // A 180° turn about X flips the sprite upside down to match the new gravity.
        this.transform.Rotate(180f,0,0);
        AudioManager.instance.PlaySound("jump");
    }
    void FixedUpdate()
    {
    }
    private void OnCollisionEnter2D(Collision2D collision) {
        if (collision.gameObject.tag == "Enemy")
        {
            EndGameRoutine();
        }
        // Stomp dust plays only when a wall is hit while standing.
        if (collision.gameObject.tag == "wall" && standing){
            stompEffect.Play();
        }
        if (collision.gameObject.tag == "mushroom"){
            playSoundAndDestroyItem("increaseuser", collision.gameObject, 0);
            this.transform.localScale+=new Vector3(0.3f,0.3f,0);
            // Each mushroom schedules its own shrink. Two quick mushrooms grow the player by 0.6
            // and it shrinks back in two steps.
            Invoke("shrinkUser",5);
        }
    }
    private void OnTriggerEnter2D(Collider2D collision) {
        if (collision.gameObject.tag == "wall"){
            this.standing = true;
            // X is frozen while standing, and only rotation while touching an enemy trigger, which
            // frees horizontal movement.
            this.rigid.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
            return;
        }
        if (collision.gameObject.tag == "Enemy"){
            this.rigid.constraints = RigidbodyConstraints2D.FreezeRotation;
            return;
        }
        if (collision.gameObject.tag == "coin"){
            playSoundAndDestroyItem("ItemPick",collision.gameObject, 0.1f);
            // At multiplier 3, for example, a coin adds 30 points and shows "30" in green.
            GameMaster.gm.addCurrentScore(10*multiplier);
            switch(multiplier){
                case 1:     
                    pointColor = Color.white;
                    break;
                case 2: 
                    pointColor = blueColor;
                    break;
                case 3: 
                    pointColor = greenColor;
                    break;
                case 4: 
                    pointColor = redColor;
                    break;
            }
            showTextEffect(scoretext,string.Empty+10*multiplier,collision.gameObject.transform.position,0.7f,pointColor);
            return;
        }
        if (collision.gameObject.tag == "star")
        {
            playSoundAndDestroyItem("ItemPick", collision.gameObject, 0);
            GameObject starsizeobject = Instantiate(starsize,collision.gameObject.transform.position,Quaternion.Euler(0,0,0));
            // 7f*0.1f keeps the star effect alive for 0.7 seconds.
            Destroy(starsizeobject,7f*0.1f);
            Instantiate(coinwave);
            return;
        }
        //#################### PILLEN PART ###########################
        if (collision.gameObject.tag == "bluepill"){
            playSoundAndDestroyItem("ItemPick",collision.gameObject,0);
            // 16*0.1f shows the multiplier text for 1.6 seconds.
            showTextEffectWithoutPosition(multipliertext,"2x",16*0.1f,blueColor);
            this.mySpriteRenderer.color = blueColor;
            this.multiplier = 2;
            CancelInvoke("changeColorBack");
            colorChanged=true;
        }
        if (collision.gameObject.tag == "greenpill"){
            playSoundAndDestroyItem("ItemPick",collision.gameObject,0);
            showTextEffectWithoutPosition(multipliertext,"3x",16*0.1f,greenColor);
            this.mySpriteRenderer.color = greenColor;
            this.multiplier = 3;
            CancelInvoke("changeColorBack");
            colorChanged=true;
        }
        if (collision.gameObject.tag == "redpill"){
            playSoundAndDestroyItem("ItemPick",collision.gameObject,0);
            showTextEffectWithoutPosition(multipliertext,"4x",16*0.1f,redColor);
            this.mySpriteRenderer.color = redColor;
            this.multiplier = 4;
            CancelInvoke("changeColorBack");
            colorChanged=true;
        }
        // Letters do not return before this check, so any pickup while colorChanged is true
        // schedules another reset. A pill cancels the pending resets, so it lasts its full six
        // seconds.
        if (colorChanged){
            Invoke("changeColorBack",6);
        }
        //############# LETTERPART ####################################
        if (collision.gameObject.tag == "letterG"){
            // Each letter passes its position in GRAVITY, 1 to 7, and GameMaster appends the
            // letter; the seventh one starts the win sequence.
            playSoundAndDestroyItem("letterpick",collision.gameObject,0);
            GameMaster.gm.setgravityWord(1);
            return;
        }
        if (collision.gameObject.tag == "letterR"){
            playSoundAndDestroyItem("letterpick",collision.gameObject,0);
            GameMaster.gm.setgravityWord(2);
            return;
        }
        if (collision.gameObject.tag == "letterA"){
            playSoundAndDestroyItem("letterpick",collision.gameObject,0);
            GameMaster.gm.setgravityWord(3);
            return;
        }
        if (collision.gameObject.tag == "letterV"){
            playSoundAndDestroyItem("letterpick",collision.gameObject,0);
            GameMaster.gm.setgravityWord(4);
            return;
        }
        if (collision.gameObject.tag == "letterI"){
            playSoundAndDestroyItem("letterpick",collision.gameObject,0);
            GameMaster.gm.setgravityWord(5);
            return;
        }
        if (collision.gameObject.tag == "letterT"){
            playSoundAndDestroyItem("letterpick",collision.gameObject,0);
            GameMaster.gm.setgravityWord(6);
            return;
        }
        if (collision.gameObject.tag == "letterY"){
            playSoundAndDestroyItem("letterpick",collision.gameObject,0);
            GameMaster.gm.setgravityWord(7);
            return;
        }
    }

    private void playSoundAndDestroyItem(string soundfile, GameObject item, float destroyTime){
        AudioManager.instance.PlaySound(soundfile);
        Destroy(item,destroyTime);
    }

    private Color convertToFloatColor(int R , int G, int B){
        return new Color((R/255f),(G/255f),(B/255f));
    }
    private void showTextEffect(GameObject textObject,string myText,Vector3 position, float destroyTime, Color textcolor){
        // Text and color are set on the source object before Instantiate, so the clone copies
        // them.
        textObject.GetComponent<TextMesh>().text = myText;
        textObject.GetComponent<TextMesh>().color = textcolor;
        GameObject scoretextObject = Instantiate(textObject, position, Quaternion.Euler(0,0,0));
        Destroy(scoretextObject, destroyTime);
    }
    private void showTextEffectWithoutPosition(GameObject textObject,string myText, float destroyTime,Color textcolor){
        textObject.GetComponent<TextMesh>().text = myText;
        textObject.GetComponent<TextMesh>().color = textcolor;
        // No position is given, so the clone keeps the source object's own transform.
        GameObject multipliertextObject = Instantiate(textObject);
        Destroy(multipliertextObject, destroyTime);
    }

    private void changeColorBack(){
        // Runs six seconds after the last pill and restores the base tint and the 1x multiplier.
        this.colorChanged =false;        
        this.mySpriteRenderer.color = this.userColor;
        resetMultiplier();
    }

    private void shrinkUser(){
            // Undoes one mushroom's 0.3 growth.
            this.transform.localScale+=new Vector3(-0.3f,-0.3f,0);
    }
    private void resetMultiplier() {
        this.multiplier = 1;
    }
    private void EndGameRoutine(){
        audioManager.PlaySound(deathSoundName);
        // Destroy takes effect at the end of the frame, so the EndTheGame call below still runs.
        Destroy(gameObject);
        GameMaster.gm.EndTheGame();
    }
}
