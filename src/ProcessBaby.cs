/*
 * Drives the on-screen baby character every frame. It picks an animation from the shared baby
 * state held in G_Signal_Data and applies it to head, arm, leg, eye, mouth, hat and accessory
 * objects wired in the inspector. Update first picks up colour and avatar changes. Then, unless
 * the player is holding the baby, it reapplies the state's starting look once per change through
 * CheckChangeBabyState and SetStateByBabyInit, and runs the matching Action_ method. Most
 * animations are small state machines stepped by nCtrActionStep and timed with DateTime stamps.
 * Mouse handlers record the pointer, and ProcssMouse turns it into a head direction and pupil
 * offset while a press lasts.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Unity invokes Start, Update and the OnMouse callbacks; the OnMouse handlers fire only if a
/// collider sits on the same GameObject.
/// </summary>
public class ProcessBaby : MonoBehaviour 
{
	
	/// <summary>
	/// Head canvas. Its RectTransform carries the bobbing position, and its Image holds the head
	/// sprite. The sprite is swapped for direction and expression, and the Image is made fully
	/// transparent while the shake animator stands in for it.
	/// </summary>
	public Canvas cvs_Head;
	public GameObject go_Body;
	/// <summary>
	/// Arm canvases are turned by editing the z component of their rotation quaternion. Their
	/// sortingOrder goes to 5 for the blanket pose and back to 3 when it ends.
	/// </summary>
	public Canvas cvs_Arm_L;
	public Canvas cvs_Arm_R;
	/// <summary>
	/// Legs are plain GameObjects moved through their Transform. The left leg's rotation z or local
	/// y is also the measure that flips the swing direction in several animations.
	/// </summary>
	public GameObject go_Leg_L;
	public GameObject go_Leg_R;
	public GameObject go_Mouse;
	public GameObject go_Eye_L;
	public GameObject go_Eye_R;
	/// <summary>
	/// Pupils. Their local position is an 8-unit offset toward the pointer on top of a -9 vertical
	/// base, and they are hidden whenever a closed or squinting eye sprite is shown.
	/// </summary>
	public GameObject go_EyePoint_L;
	public GameObject go_EyePoint_R;
	/// <summary>
	/// Eyelids share the eye positions set by SetHeadNodePos; Action_Sleepy moves them up and down
	/// to animate blinking.
	/// </summary>
	public GameObject go_EyeLid_L;
	public GameObject go_EyeLid_R;
	/// <summary>
	/// The hat sprite comes from avatar slot 0 and the accessory from slot 1. go_Acc's position is
	/// what the shake and head-direction code shifts as the hat offset.
	/// </summary>
	public GameObject go_Hat;
	public GameObject go_Acc;
	/// <summary>
	/// Animator that replaces the drawn head during the SHAKE state; Action_Shake reads the name of
	/// its current sprite each frame to place the hat.
	/// </summary>
	public Animator 	Ani_HeadShake;

	//------------------------------------------------------------------
	protected DateTime dtCtrTime;
	protected DateTime dExitClickTime ;
	
	/// <summary>
	/// Blink timer; each blink step restamps it so every delay counts from the previous step.
	/// </summary>
	protected DateTime dtCtrLid ;
	/// <summary>
	/// Blink phase 0 to 3 used by Action_Sleepy, reset to 0 on entering SLEEPY.
	/// </summary>
	protected int nLidStep;

	/// <summary>
	/// Timer for the 200 ms mouth toggles in VERY_HAPPY and the eating states.
	/// </summary>
	protected DateTime dtCtrMouse;
	protected int nMouseStep;

	/// <summary>
	/// Phase counter shared by all animations. In the looping motions, 0 and 1 mean moving one way
	/// or the other. Action_Eat_Food3 counts it up to 13, and Action_Tooth_Rinsing uses 3 as its
	/// finished marker. It is reset to 0 on every state change and mouse press.
	/// </summary>
	protected int nCtrActionStep;

	/// <summary>
	/// Head local position captured in Start and restored on each accepted mouse press.
	/// </summary>
	protected Vector3 vecStartHead;
	/// <summary>
	/// Number of head-sprite swaps done in TOOTH_RINSING; ten swaps end the rinsing.
	/// </summary>
	protected int ntmCount;

	/// <summary>
	/// Pointer in world space from Camera.main.ScreenToWorldPoint. It is refreshed on press and
	/// during drag, and ProcssMouse reads it.
	/// </summary>
	protected Vector3 vecPos;
	/// <summary>
	/// True from a press accepted by CheckEnable_MouseInput until release. While set, Update skips
	/// the state animation so the pointer-tracking pose is not disturbed.
	/// </summary>
	protected bool bClick ;

	/// <summary>
	/// Last state applied by CheckChangeBabyState; it is compared with the shared state each frame
	/// to detect a change.
	/// </summary>
	protected G_Signal_Data.BABY_STATE eBeforeState ;
	/// <summary>
	/// Last colour applied. It starts at -2 so the first CheckBabyColor sees a difference for any
	/// colour from -1 to 5.
	/// </summary>
	protected int nBeforeColor ;

	/// <summary>
	/// Folder prefix for every body-part sprite; for example "baby_blue" gives
	/// "baby_blue/mouth_0001".
	/// </summary>
	protected string strColorPathName;
	
	/// <summary>
	/// Makes the first Update run CheckBabyAvatar once more after Start.
	/// </summary>
	protected bool bFirst;

	/// <summary>
	/// Sound pools. Each PlaySound_ method picks one source at random from its own pool, so pool
	/// size and random range must agree.
	/// </summary>
	protected AudioSource[] Audio_VeryHappy = new AudioSource[4];
	protected AudioSource[] Audio_Angry = new AudioSource[2];
	protected AudioSource[] Audio_VeryBad = new AudioSource[2];
	protected AudioSource[] Audio_Shit = new AudioSource[2];

	/// <summary>
	/// Last avatar index applied per slot. After Start every slot is -1, so any stored value,
	/// including 0, counts as a change.
	/// </summary>
	public int[] BeforeBabyAvatar = new int[(int)G_Signal_Data.BABY_AVATAR.MAX];



	//------------------------------------------------------------------
	private void Start()
	{
		// Captured before any animation has moved the head, so OnMouseDown can snap back to the
		// scene's layout position.
		vecStartHead = cvs_Head.GetComponent<RectTransform>().localPosition;
		
		this.eBeforeState = G_Signal_Data.BABY_STATE.NORMAL;
		// Forces the first CheckChangeBabyState to apply the current state's look even when it
		// equals the NORMAL set just above.
		G_Signal_Data.Instance.bBabyStateReset = true;
		dExitClickTime = DateTime.Now;

		// Filling every slot with -1 before CheckBabyAvatar makes it load or hide each slot it
		// handles on the first pass.
		for( int ctr = 0 ; ctr < (int)G_Signal_Data.BABY_AVATAR.MAX ; ctr++){
			BeforeBabyAvatar[ctr] = -1;
			
		}
		CheckBabyAvatar();
		
		this.nBeforeColor = -2;

		this.strColorPathName = "baby";

		// Starts with the shake animator off and the drawn face shown.
		this.SetAni_ShakeHead(false);

		// Adds ten AudioSource components to this GameObject; it is called once, from Start.
		SetAudioLoad();
		

		ntmCount=0;
		bFirst = true;
	}

	//------------------------------------------------------------------
	protected void SetAudioLoad()
	{
		// Clip names are built from the loop index, so the happy pool loads Happy_00 to Happy_03
		// and the other pools load _00 and _01. The pool sizes here must match the Random.Range
		// upper bounds in the PlaySound_ methods.
		for( int ctr = 0 ; ctr < 4 ; ctr++){	
			Audio_VeryHappy[ctr] = gameObject.AddComponent<AudioSource>() ;
			// With playOnAwake off and no looping, a clip plays only when a PlaySound_ method
			// calls Play, and then once.
			Audio_VeryHappy[ctr].playOnAwake = false ;
			Audio_VeryHappy[ctr].loop = false ;
				
			Audio_VeryHappy[ctr].clip = Resources.Load<AudioClip>( "0_sound/Baby/Happy_0" + ctr.ToString()) ;
		}

		for( int ctr = 0 ; ctr < 2 ; ctr++){	
			Audio_Angry[ctr] = gameObject.AddComponent<AudioSource>() ;
			Audio_Angry[ctr].playOnAwake = false ;
			Audio_Angry[ctr].loop = false ;
				
			Audio_Angry[ctr].clip = Resources.Load<AudioClip>( "0_sound/Baby/Angry_0" + ctr.ToString()) ;
		}

		for( int ctr = 0 ; ctr < 2 ; ctr++){	
			Audio_VeryBad[ctr] = gameObject.AddComponent<AudioSource>() ;
			Audio_VeryBad[ctr].playOnAwake = false ;
			Audio_VeryBad[ctr].loop = false ;
				
			Audio_VeryBad[ctr].clip = Resources.Load<AudioClip>( "0_sound/Baby/Bad_0" + ctr.ToString()) ;
		}

		for( int ctr = 0 ; ctr < 2 ; ctr++){	
			Audio_Shit[ctr] = gameObject.AddComponent<AudioSource>() ;
			Audio_Shit[ctr].playOnAwake = false ;
			Audio_Shit[ctr].loop = false ;
				
			Audio_Shit[ctr].clip = Resources.Load<AudioClip>( "0_sound/Baby/Shit_0" + ctr.ToString()) ;
		}
		
	}

	//------------------------------------------------------------------
	protected void Action_Normal_Head( float fSpeed )
	{
		// Moves the head by fSpeed local units per call: up while the phase is 0, down while it is
		// 1, and not at all for any other phase. The caller decides when the phase flips.
		Vector3 pos = cvs_Head.GetComponent<RectTransform>().localPosition;
			
		if( this.nCtrActionStep == 0){
			
			pos.y = pos.y + fSpeed;
			
		}
		else if( this.nCtrActionStep == 1){
			pos.y = pos.y - fSpeed;
		}
		
		cvs_Head.GetComponent<RectTransform>().localPosition = pos;
	}

	//------------------------------------------------------------------
	protected void Action_Normal_Arm( float fSpeed )
	{
		// Adds or subtracts fSpeed on the raw z component of each arm's world rotation quaternion,
		// in opposite directions so the arms swing mirrored. With w near 1, a z of 0.03 is about
		// 3.4 degrees of turn.
		Quaternion quaternion_L = cvs_Arm_L.GetComponent<RectTransform>().rotation ;
		Quaternion quaternion_R = cvs_Arm_R.GetComponent<RectTransform>().rotation ;
		
		if( this.nCtrActionStep == 0){
			
			quaternion_L.z = quaternion_L.z + fSpeed ;
			quaternion_R.z = quaternion_R.z - fSpeed ;
			
		}
		else if( this.nCtrActionStep == 1){
			
			quaternion_L.z = quaternion_L.z - fSpeed ;
			quaternion_R.z = quaternion_R.z + fSpeed ;
		}
		
		cvs_Arm_L.GetComponent<RectTransform>().rotation = quaternion_L ;
		cvs_Arm_R.GetComponent<RectTransform>().rotation = quaternion_R ;
		
	}
	//------------------------------------------------------------------
	protected void Action_Normal_Leg( float fSpeed )
	{
		// The same mirrored swing as the arms, applied through the legs' Transform rotation.
		Quaternion quaternion_L = this.go_Leg_L.transform.rotation ;
		Quaternion quaternion_R = this.go_Leg_R.transform.rotation ;
		
		if( this.nCtrActionStep == 0){
			
			quaternion_L.z = quaternion_L.z + fSpeed ;
			quaternion_R.z = quaternion_R.z - fSpeed ;
			
		}
		else if( this.nCtrActionStep == 1){
			
			quaternion_L.z = quaternion_L.z - fSpeed ;
			quaternion_R.z = quaternion_R.z + fSpeed ;
		}
		
		this.go_Leg_L.transform.rotation = quaternion_L ;
		this.go_Leg_R.transform.rotation = quaternion_R ;
	}

	//------------------------------------------------------------------
	protected void Action_Normal()
	{
		// Example at one call per frame: from the reset z of 0, the left leg needs about 15 frames
		// at 0.002 to reach 0.03, then about 30 to swing to -0.03. Meanwhile the head bobs between
		// roughly +3 and -3 units around its height at 0.2 per frame.
		this.Action_Normal_Head( 0.2f);
		this.Action_Normal_Arm( 0.002f);
		this.Action_Normal_Leg( 0.002f );
			
		// action progress ...
		
		if( this.nCtrActionStep == 0){
			
			// The phase flips on the left leg's z limit of ±0.03. Arms and head have no limit of
			// their own and just follow the same phase.
			if( this.go_Leg_L.transform.rotation.z >= 0.03f ){
				
				this.nCtrActionStep = 1 ;		
				
			}
			
		}
		else if( this.nCtrActionStep == 1){
			
			if( this.go_Leg_L.transform.rotation.z <= (0.03f * -1.0f) ){
				
				this.nCtrActionStep = 0 ;		
				
			}
			
		}
	}

	//------------------------------------------------------------------
	protected void Action_Angry_Arm()
	{
		// Both arms get the same increment of 0.004 per frame, so they rotate together in one
		// direction instead of mirrored.
		Quaternion quaternion_L = cvs_Arm_L.GetComponent<RectTransform>().rotation ;
		Quaternion quaternion_R = cvs_Arm_R.GetComponent<RectTransform>().rotation ;
		
		if( this.nCtrActionStep == 0){
			
			quaternion_L.z = quaternion_L.z + 0.004f ;
			quaternion_R.z = quaternion_R.z + 0.004f ;
			
		}
		else if( this.nCtrActionStep == 1){
			
			quaternion_L.z = quaternion_L.z - 0.004f ;
			quaternion_R.z = quaternion_R.z - 0.004f ;
		}
		
		cvs_Arm_L.GetComponent<RectTransform>().rotation = quaternion_L ;
		cvs_Arm_R.GetComponent<RectTransform>().rotation = quaternion_R ;
	}

	//------------------------------------------------------------------
	protected void Action_Angry_Leg()
	{
		// Legs move vertically in opposite directions at 0.5 local units per frame, giving a
		// stamping motion.
		Vector3 pos_L = this.go_Leg_L.transform.localPosition ;
		Vector3 pos_R = this.go_Leg_R.transform.localPosition ;
		
		if( this.nCtrActionStep == 0){
			
			pos_L.y = pos_L.y + 0.5f ;
			pos_R.y = pos_R.y - 0.5f ;
			
		}
		else if( this.nCtrActionStep == 1){
			
			pos_L.y = pos_L.y - 0.5f ;
			pos_R.y = pos_R.y + 0.5f ;
		}
		
		this.go_Leg_L.transform.localPosition = pos_L ;
		this.go_Leg_R.transform.localPosition = pos_R ;
	}

	//------------------------------------------------------------------
	protected void Action_Angry()
	{
		this.Action_Normal_Head( 0.2f);
		this.Action_Angry_Arm();
		this.Action_Angry_Leg();
			
		// mouse state change
		if( this.nCtrActionStep == 0 ){
			this.go_Mouse.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>( this.strColorPathName + "/mouth_0001" ) ;
		}
		else{
			this.go_Mouse.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>( this.strColorPathName + "/mouth_0003" ) ;
		}
		// action progress ...
		
		if( this.nCtrActionStep == 0){
			
			// From the reset y of -130, the left leg reaches -126 after 8 frames. It then falls
			// for 16 frames to -134 and climbs back, so the legs stamp within 4 units either side
			// of rest.
			if( this.go_Leg_L.transform.localPosition.y  >= -126f ){
				
				this.nCtrActionStep = 1 ;		
				
			}
			
		}
		else if( this.nCtrActionStep == 1){
			
			if( this.go_Leg_L.transform.localPosition.y <=  -134f ){
				
				this.nCtrActionStep = 0 ;		
				
			}
			
		}
	}

	//------------------------------------------------------------------
	protected void Action_Happy()
	{
		// The same motion as Action_Normal, but the phase flips on the left arm's rotation z
		// instead of the leg's. Both start at 0 after a state change and move 0.002 per frame, so
		// the timing matches.
		this.Action_Normal_Head( 0.2f);
		this.Action_Normal_Arm( 0.002f);
		this.Action_Normal_Leg( 0.002f );
			
		// action progress ...
		
		if( this.nCtrActionStep == 0){
			
			if( cvs_Arm_L.GetComponent<RectTransform>().rotation.z >= 0.03f ){
				
				this.nCtrActionStep = 1 ;		
				
			}
			
		}
		else if( this.nCtrActionStep == 1){
			
			if( cvs_Arm_L.GetComponent<RectTransform>().rotation.z <= (0.03f * -1.0f) ){
				
				this.nCtrActionStep = 0 ;		
				
			}
			
		}
	}

	//------------------------------------------------------------------
	protected void Action_VeryHappy()
	{
		// Limbs move every frame, but the phase that sets their direction flips only every 200 ms
		// along with the mouth. The swing length therefore depends on frame rate rather than on a
		// rotation limit.
		this.Action_Normal_Head( 0.2f);
		this.Action_Normal_Arm( 0.002f);
		this.Action_Normal_Leg( 0.002f );
		
		// mouse state change
		if( ( DateTime.Now - this.dtCtrMouse ).TotalMilliseconds >= 200.0 ){
			this.dtCtrMouse = DateTime.Now ;
			if( this.nCtrActionStep == 0 ){
				this.go_Mouse.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>( this.strColorPathName + "/mouth_0001" ) ;
				this.nCtrActionStep = 1 ;
			}
			else{
				this.go_Mouse.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>( this.strColorPathName + "/mouth_0003" ) ;
				this.nCtrActionStep = 0 ;
			}
		}
	}
	//------------------------------------------------------------------

	protected void Action_Eat_Ready()
	{
		// Like Action_Happy without leg motion; the legs keep the pose left by
		// CheckChangeBabyState.
		this.Action_Normal_Head( 0.2f);
		this.Action_Normal_Arm( 0.002f);
			
		// action progress ...
		
		if( this.nCtrActionStep == 0){
			
			if( cvs_Arm_L.GetComponent<RectTransform>().rotation.z >= 0.03f ){
				
				this.nCtrActionStep = 1 ;		
				
			}
			
		}
		else if( this.nCtrActionStep == 1){
			
			if( cvs_Arm_L.GetComponent<RectTransform>().rotation.z <= (0.03f * -1.0f) ){
				
				this.nCtrActionStep = 0 ;		
				
			}
			
		}
	}
	//------------------------------------------------------------------
	protected void Action_Eat_Food1()
	{
		// mouse state change
		if( ( DateTime.Now - this.dtCtrMouse ).TotalMilliseconds >= 200.0 ){
			// Chewing loop: the mouth alternates between 0001 and 0002 every 200 ms, and the same
			// toggle drives the direction of the arm swing below.
			this.dtCtrMouse = DateTime.Now ;
			if( this.nCtrActionStep == 0 ){
				this.go_Mouse.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>( this.strColorPathName + "/mouth_0001" ) ;
				this.nCtrActionStep = 1 ;
			}
			else{
				this.go_Mouse.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>( this.strColorPathName + "/mouth_0002" ) ;
				this.nCtrActionStep = 0 ;
			}
		}
		
		this.Action_Normal_Arm( 0.002f);
	}

	//------------------------------------------------------------------
	protected void Action_Eat_Food3()
	{
		// mouse state change
		if( this.nCtrActionStep <= 6 ){
			if( ( DateTime.Now - this.dtCtrMouse ).TotalMilliseconds >= 200.0 ){
				this.dtCtrMouse = DateTime.Now ;
				
				this.nCtrActionStep = this.nCtrActionStep + 1 ;
				
				
				// The increment that reaches 7 plays a happy sound once, about 1.4 s after the
				// state began.
				if( this.nCtrActionStep == 7 ){
					
					this.PlaySound_Happy();
				}
		
				if( this.nCtrActionStep % 2 == 0 ){
					this.go_Mouse.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>( this.strColorPathName + "/mouth_0001" ) ;
				}
				else{
					this.go_Mouse.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>( this.strColorPathName + "/mouth_0002" ) ;
				}
			}
			
		}
		else if( this.nCtrActionStep <= 12 ){
			// While the phase stays at 7, the eye sprites switch to the _0002 set and the pupils
			// are hidden. This repeats each frame until the next increment.
			if( this.nCtrActionStep == 7 ){
				this.go_Eye_L.GetComponent<Image>().sprite = Resources.Load<Sprite>( this.strColorPathName + "/eyeL_0002" ) ;
				this.go_Eye_R.GetComponent<Image>().sprite = Resources.Load<Sprite>( this.strColorPathName + "/eyeR_0002" ) ;
				
				this.go_EyePoint_L.active = false ;
				this.go_EyePoint_R.active = false ;
			}
		
			this.Action_Normal_Head( 0.2f);
			this.Action_Normal_Arm( 0.002f);
			

			if( ( DateTime.Now - this.dtCtrMouse ).TotalMilliseconds >= 200.0 ){
				this.dtCtrMouse = DateTime.Now ;
			
				this.nCtrActionStep = this.nCtrActionStep + 1 ;
	
				if( this.nCtrActionStep % 2 == 0 ){
					this.go_Mouse.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>( this.strColorPathName + "/mouth_0001" ) ;
				}
				else{
					this.go_Mouse.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>( this.strColorPathName + "/mouth_0003" ) ;
				}
			}
			
		}
		else{
			// From step 13 on, once 1000 ms pass since the last increment, the shared state
			// becomes HAPPY. CheckChangeBabyState picks that up on the next frame and resets the
			// phase.
			if( ( DateTime.Now - this.dtCtrMouse ).TotalMilliseconds >= 1000.0 ){
				G_Signal_Data.Instance.eBabyState = G_Signal_Data.BABY_STATE.HAPPY ;
			}
		}
		
	}



	//------------------------------------------------------------------
	protected void Action_Tooth_Rinsing()
	{
		// Phases 0 and 1 alternate the head sprite between 0002 and 0003 every 300 ms, counting
		// each swap in ntmCount.
		if( this.nCtrActionStep < 2 ){
			if( ( DateTime.Now - this.dtCtrTime ).TotalMilliseconds >= 300.0 ){
				this.dtCtrTime = DateTime.Now ;
			
				if( this.nCtrActionStep == 0 ){	
					cvs_Head.GetComponent<Image>().sprite = Resources.Load<Sprite>( this.strColorPathName + "/head_0002" ) ;
					
					this.nCtrActionStep = 1 ;
				}
				else{
					cvs_Head.GetComponent<Image>().sprite = Resources.Load<Sprite>( this.strColorPathName + "/head_0003" ) ;
					
					this.nCtrActionStep = 0 ;
				}
				this.ntmCount = this.ntmCount + 1;
				
			}
			
			// Checked every frame. After the tenth swap, at least 3 s in, the head shows the down
			// sprite, and SetHeadNodePos(3) lowers the eyes and hat. Phase 3 then leaves the
			// swapping branch.
			if( this.ntmCount >= 10 ){
				cvs_Head.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/head_down_0001" ) ;
					
				SetHeadNodePos(3);
					
				this.nCtrActionStep = 3 ;	
					
			}
		}
		else{
			// dtCtrTime still holds the last swap time, so VERY_HAPPY is set 2 s after it. The
			// state check on the next frame then plays the happy sound.
			if( ( DateTime.Now - this.dtCtrTime ).TotalMilliseconds >= 2000.0 ){
				G_Signal_Data.Instance.eBabyState = G_Signal_Data.BABY_STATE.VERY_HAPPY ;
				cvs_Head.GetComponent<Image>().sprite = Resources.Load<Sprite>( this.strColorPathName + "/head_0001" ) ;
					
				SetHeadNodePos(0);
			}
			
		}
	}

	//------------------------------------------------------------------
	protected void Action_Shit()
	{
		// The motion depends on the shared nBabyCtr: 0 reuses the angry stamping, 1 sways the head
		// sideways, and any other value leaves the figure still.
		switch( G_Signal_Common.Instance.nBabyCtr ){
		case 0 :
			Action_Angry();
			break;
		case 1 :
			
			Vector3 pos = cvs_Head.GetComponent<RectTransform>().localPosition;
			
		
			if( this.nCtrActionStep == 0){
			
				// The head moves 0.3 units per frame horizontally, in step with the leg phase.
				pos.x = pos.x + 0.3f;
			
			}
			else if( this.nCtrActionStep == 1){
				pos.x = pos.x - 0.3f;
			}
			this.cvs_Head.GetComponent<RectTransform>().localPosition = pos ;
	
			// normal state action
			this.Action_Normal_Arm( 0.002f);
			// Faster leg speed with a smaller limit: from 0, the left leg reaches 0.01 in about
			// two frames, so this is a quick shiver rather than a swing.
			this.Action_Normal_Leg( 0.005f );
			
			
			// action progress ...
		
			if( this.nCtrActionStep == 0){
			
				if( this.go_Leg_L.transform.rotation.z >= 0.01f ){
				
					this.nCtrActionStep = 1 ;		
				
				}
			
			}
			else if( this.nCtrActionStep == 1){
			
				if( this.go_Leg_L.transform.rotation.z <= (0.01f * -1.0f) ){
				
					this.nCtrActionStep = 0 ;		
				
				}
			
			}
				
			break;
		}
	}
	//------------------------------------------------------------------
	protected void Action_Shake()
	{
		// Ends 1500 ms after dtCtrTime by restoring the drawn face and setting the shared state
		// back to NORMAL.
		if( ( DateTime.Now - this.dtCtrTime ).TotalMilliseconds >= 1500.0 ){
			SetAni_ShakeHead( false );
			
			G_Signal_Data.Instance.eBabyState = G_Signal_Data.BABY_STATE.NORMAL;
		}
		else{
			// The frame index is the last character of the animator's current sprite name. A name
			// not ending in a digit makes Convert.ToInt32 throw FormatException.
			string strName = this.Ani_HeadShake.GetComponent<SpriteRenderer>().sprite.name;
			int rIdx = Convert.ToInt32( strName.Substring( strName.Length-1 )) ;
		
			float addPosX = 0f ;
		
			// Frames 1 to 4 move the hat left in growing steps, and 5 to 8 move it right. Frames
			// 3-4 and 7-8 also swap to the left (L) or right (R) hat sprite. Any other index keeps
			// offset 0 and leaves the hat sprite alone.
			switch( rIdx ){
			case 1 : 
				addPosX = -8f;
				SetHatImg( 0 );
				break ;
			case 2 : 
				addPosX = -12f;
				SetHatImg( 0 );
				break ;
			case 3 : 
				addPosX = -25f;
				SetHatImg( 1 );
				break ;
			case 4 : 
				addPosX = -28f;
				SetHatImg( 1 );
				break ;
			case 5 : 
				addPosX = +8f;
				SetHatImg( 0 );
				break ;
			case 6 : 
				addPosX = +12f;
				SetHatImg( 0 );
				break ;
			case 7 : 
				addPosX = +25f;
				SetHatImg( 4 );
				break ;
			case 8 : 
				addPosX = +28f;
				SetHatImg( 4 );
				break ;
			}
		
			// Example: frame 7 puts go_Acc at local (25, 117) with the R hat sprite.
			Vector3 hatPos = new Vector3( 0f, 117f ) ;
		
			this.go_Acc.GetComponent<RectTransform>().localPosition = new Vector3( hatPos.x + addPosX, hatPos.y , 0.0f ) ;
		}

	}

	//------------------------------------------------------------------
	protected void Action_Sleepy()
	{	
		// Four-step blink loop on the lids. It waits 3 s, then sets y to 98; after 300 ms it sets
		// 102, after another 300 ms 98, and after another 300 ms the resting 105, then starts
		// over. One cycle lasts 3.9 s.
		switch(  this.nLidStep ){
		case 0 :
			
			if( ( DateTime.Now - this.dtCtrLid ).TotalMilliseconds >= 3000.0 ){
				this.go_EyeLid_L.GetComponent<RectTransform>().localPosition = new Vector3(-45f, 98f, 0.0f);
				this.go_EyeLid_R.GetComponent<RectTransform>().localPosition = new Vector3(45f, 98f, 0.0f);
	
				this.dtCtrLid = DateTime.Now ;
				this.nLidStep = 1 ;
			}

			
			break;
		case 1 :
			
			if( ( DateTime.Now - this.dtCtrLid ).TotalMilliseconds >= 300.0 ){
				this.go_EyeLid_L.GetComponent<RectTransform>().localPosition = new Vector3(-45f, 102f, 0.0f);
				this.go_EyeLid_R.GetComponent<RectTransform>().localPosition = new Vector3(45f, 102f, 0.0f);
	
				this.dtCtrLid = DateTime.Now ;
				this.nLidStep = 2 ;
			}
			
			break;
		case  2 :
			
			if( ( DateTime.Now - this.dtCtrLid ).TotalMilliseconds >= 300.0 ){
				this.go_EyeLid_L.GetComponent<RectTransform>().localPosition = new Vector3(-45f, 98f, 0.0f);
				this.go_EyeLid_R.GetComponent<RectTransform>().localPosition = new Vector3(45f, 98f, 0.0f);
	
				this.dtCtrLid = DateTime.Now ;
				this.nLidStep = 3 ;
			}
			
			break;
		case 3 :
			
			if( ( DateTime.Now - this.dtCtrLid ).TotalMilliseconds >= 300.0 ){
				this.go_EyeLid_L.GetComponent<RectTransform>().localPosition = new Vector3(-45f, 105f, 0.0f);
				this.go_EyeLid_R.GetComponent<RectTransform>().localPosition = new Vector3(45f, 105f, 0.0f);
	
				this.dtCtrLid = DateTime.Now ;
				this.nLidStep = 0 ;
			}
			
			break;
		}
	}

	//------------------------------------------------------------------
	protected void Action_Blanket_2()
	{
		// Writes fixed z values instead of stepping, so calling this every frame while the special
		// counter stays at 2 holds the pose steady.
		Quaternion quaternion_L = cvs_Arm_L.GetComponent<RectTransform>().rotation ;
		Quaternion quaternion_R = cvs_Arm_R.GetComponent<RectTransform>().rotation ;
		
		quaternion_L.z = -0.5f ;
		quaternion_R.z = 0.5f ;
		
		cvs_Arm_L.GetComponent<RectTransform>().rotation = quaternion_L ;
		cvs_Arm_R.GetComponent<RectTransform>().rotation = quaternion_R ;
		
		// Sorting order 5 draws the arms over canvases with lower orders; Action_Blanket_7 sets it
		// back to 3.
		cvs_Arm_L.sortingOrder = 5 ;
		cvs_Arm_R.sortingOrder = 5 ;
		
		
		Vector3 pos_L = cvs_Arm_L.GetComponent<RectTransform>().localPosition ;
		Vector3 pos_R = cvs_Arm_R.GetComponent<RectTransform>().localPosition ;
		
		pos_L.x = -45f ;
		pos_L.y = 220f ;
		
		pos_R.x = 45f ;
		pos_R.y = 220f ;
		
		cvs_Arm_L.GetComponent<RectTransform>().localPosition = pos_L ;
		cvs_Arm_R.GetComponent<RectTransform>().localPosition = pos_R ;
	}
	//------------------------------------------------------------------
	protected void Action_Blanket_3()
	{
		// Shows the closed-eye sprites with pupils and lids hidden, then turns the face upward.
		this.go_Eye_L.GetComponent<Image>().sprite = Resources.Load<Sprite>( this.strColorPathName + "/eyeL_0005" ) ;
		this.go_Eye_R.GetComponent<Image>().sprite = Resources.Load<Sprite>( this.strColorPathName + "/eyeR_0005" ) ;
		
		this.go_EyePoint_L.active = false ;
		this.go_EyePoint_R.active = false ;
		
		this.go_EyeLid_L.active = false ;
		this.go_EyeLid_R.active = false ;

		this.go_Mouse.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>( this.strColorPathName + "/mouth_0003" ) ;
		
		// The head is placed by world position, not local position, at y -137.
		Vector3 pos = cvs_Head.GetComponent<RectTransform>().position;
		pos.y = -137f ;
		cvs_Head.GetComponent<RectTransform>().position = pos ;
		cvs_Head.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/head_up_0001" ) ;
		// Moves eyes, lids, mouth and accessory up 10 units and loads the U hat sprite.
		this.SetHeadNodePos(2);
		
		Vector3 pos_Arm_L = cvs_Arm_L.GetComponent<RectTransform>().localPosition ;
		Vector3 pos_Arm_R = cvs_Arm_R.GetComponent<RectTransform>().localPosition ;
		
		pos_Arm_L.y = 90f ;
		pos_Arm_R.y = 90f ;
		
		cvs_Arm_L.GetComponent<RectTransform>().localPosition = pos_Arm_L ;
		cvs_Arm_R.GetComponent<RectTransform>().localPosition = pos_Arm_R ;
	}
	//------------------------------------------------------------------
	protected void Action_Blanket_4()
	{
		// Lowers both arms to local y -25, keeping their x.
		Vector3 pos_Arm_L = cvs_Arm_L.GetComponent<RectTransform>().localPosition ;
		Vector3 pos_Arm_R = cvs_Arm_R.GetComponent<RectTransform>().localPosition ;
		
		pos_Arm_L.y = -25f ;
		pos_Arm_R.y = -25f ;
		
		cvs_Arm_L.GetComponent<RectTransform>().localPosition = pos_Arm_L ;
		cvs_Arm_R.GetComponent<RectTransform>().localPosition = pos_Arm_R ;
	}
	//------------------------------------------------------------------
	protected void Action_Blanket_5()
	{
		// Drops the head to world y -157 and turns it left; SetHeadNodePos(1) shifts the features
		// 9 units left and loads the L hat.
		Vector3 pos = cvs_Head.GetComponent<RectTransform>().position;
		pos.y = -157f ;
		cvs_Head.GetComponent<RectTransform>().position = pos ;

		cvs_Head.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/head_left_0001" ) ;
		this.SetHeadNodePos(1);
		
	}
	//------------------------------------------------------------------
	protected void Action_Blanket_6()
	{
		// Turns the head right from the position left by step 5; the features shift 9 units right
		// and the R hat loads.
		cvs_Head.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/head_right_0001" ) ;
		this.SetHeadNodePos(4);
	}
	//------------------------------------------------------------------
	protected void Action_Blanket_7()
	{
		// Restores the awake face, the front head at world y -157, and the arms' rotation, sorting
		// order and resting position.
		this.go_Eye_L.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/eyeL_0001" ) ;
		this.go_Eye_R.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/eyeR_0001" ) ;
		
		this.go_EyeLid_L.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/eyeL_0003" ) ;
		this.go_EyeLid_R.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/eyeR_0003" ) ;
		
		this.go_EyePoint_L.active = true ;
		this.go_EyePoint_R.active = true ;
		
		this.go_EyeLid_L.active = true ;
		this.go_EyeLid_R.active = true ;

		this.go_Mouse.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>( this.strColorPathName + "/mouth_0002" ) ;
		
		Vector3 pos = cvs_Head.GetComponent<RectTransform>().position;
		pos.y = -157f ;
		cvs_Head.GetComponent<RectTransform>().position = pos ;
		cvs_Head.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/head_0001" ) ;
		
		this.SetHeadNodePos(0);
		
		Quaternion quaternion_L = cvs_Arm_L.GetComponent<RectTransform>().rotation ;
		Quaternion quaternion_R = cvs_Arm_R.GetComponent<RectTransform>().rotation ;
		
		quaternion_L.z = 0f ;
		quaternion_R.z = 0f ;
		
		cvs_Arm_L.GetComponent<RectTransform>().rotation = quaternion_L ;
		cvs_Arm_R.GetComponent<RectTransform>().rotation = quaternion_R ;
		
		cvs_Arm_L.sortingOrder = 3 ;
		cvs_Arm_R.sortingOrder = 3 ;
		
		Vector3 pos_L = cvs_Arm_L.GetComponent<RectTransform>().localPosition ;
		Vector3 pos_R = cvs_Arm_R.GetComponent<RectTransform>().localPosition ;
		
		pos_L.x = -32.5f ;
		pos_L.y = -43f ;
		
		pos_R.x = 32.5f ;
		pos_R.y = -43f ;
		
		cvs_Arm_L.GetComponent<RectTransform>().localPosition = pos_L ;
		cvs_Arm_R.GetComponent<RectTransform>().localPosition = pos_R ;
		
		// Setting the shared counter back to 0 hands control back to the regular state loop in
		// Update on the next frame.
		G_Signal_Common.Instance.nBabySpecialCtr = 0;
		
	}

	//------------------------------------------------------------------
	protected void SetHatImg(int nState)
	{
		// Rebuilds the hat sprite path from avatar slot 0 plus a direction suffix; it does nothing
		// when slot 0 is 0.
		int idxHat = G_Signal_Data.Instance.BabyAvatar[0] ;
		if( idxHat == 0){
			return ;
		}
		int nHatNumber = G_Signal_Data.Instance.BabyAvatar[0];
		string strHatPathName = "5_cloth/hat_";
		// Pads the number to four digits: 7 gives "5_cloth/hat_0007" and 12 gives
		// "5_cloth/hat_0012".
		if( idxHat >= 10){
			strHatPathName = strHatPathName + "00" + nHatNumber.ToString();
		}
		else{
			strHatPathName = strHatPathName + "000" + nHatNumber.ToString();
		}
		
		// The suffix follows SetHeadNodePos's direction numbers: 1 L, 2 U, 3 D, 4 R. A 0 or any
		// unlisted value keeps the plain front sprite. Example: hat 7 with state 4 loads
		// "5_cloth/hat_0007R".
		switch( nState ){
		case 0 :
			break ;
		case 1 :
			strHatPathName = strHatPathName + "L" ;
			break ;
		case 2 :
			strHatPathName = strHatPathName + "U" ;
			break ;
		case 3 :
			strHatPathName = strHatPathName + "D" ;
			break ;
		case 4 :
			strHatPathName = strHatPathName + "R" ;
			break ;
		}
		this.go_Hat.GetComponent<Image>().sprite = Resources.Load<Sprite>(strHatPathName) ;
		
	}

	//------------------------------------------------------------------
	protected void SetAni_ShakeHead( bool bActive )
	{
		// Hides the drawn head by making its Image colour fully transparent rather than disabling
		// it, hides eyes, lids and mouth, and enables the animator object.
		if( bActive == true ){
			cvs_Head.GetComponent<Image>().color = new Color( 0f, 0f, 0f, 0f );
			this.go_Eye_L.active = false ;
			this.go_Eye_R.active = false ;
			this.go_EyeLid_L.active = false ;
			this.go_EyeLid_R.active = false ;
			this.go_Mouse.active = false ;
			
			
			this.Ani_HeadShake.gameObject.active = true ;
			
			// The controller is picked by colour -1 to 5 from the matching folder; any other
			// colour value leaves whichever controller was set before.
			switch( G_Signal_Data.Instance.nBabyColor ){
			case -1:
				this.Ani_HeadShake.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("baby/head_shake/Ani_HeadShake_Normal");
				break ;
			case 0 :
				this.Ani_HeadShake.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("baby_yellow/head_shake/Ani_HeadShake_Yellow");
				break ;
			case 1 :
				this.Ani_HeadShake.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("baby_blue/head_shake/Ani_HeadShake_Blue");
				break ;
			case 2 :
				this.Ani_HeadShake.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("baby_red/head_shake/Ani_HeadShake_Red");			
				break ;
			case 3 :
				this.Ani_HeadShake.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("baby_green/head_shake/Ani_HeadShake_Green");
				break ;
			case 4 :
				this.Ani_HeadShake.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("baby_pink/head_shake/Ani_HeadShake_Pink");
				break ;
			case 5 :
				this.Ani_HeadShake.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("baby_purple/head_shake/Ani_HeadShake_Purple");
				break ;
			}
			
			// Starts the 1500 ms window that Action_Shake checks.
			this.dtCtrTime = DateTime.Now;
		}
		else{
			// Restores the opaque head and face parts, puts the accessory back at (0, 117), and
			// loads the front hat.
			cvs_Head.GetComponent<Image>().color = new Color( 1f, 1f, 1f, 1f );
			this.go_Eye_L.active = true ;
			this.go_Eye_R.active = true ;
			this.go_EyeLid_L.active = true ;
			this.go_EyeLid_R.active = true ;
			this.go_Mouse.active = true ;
			
			
			go_Acc.GetComponent<RectTransform>().localPosition = new Vector3( 0f, 117f ) ;
			this.SetHatImg(0);
			
			this.Ani_HeadShake.gameObject.active = false ;
			
			
			
		}
	}
	//------------------------------------------------------------------
	protected void OnMouseDown()
	{
		// Ignored while the bed step is SLEEPING. Otherwise it puts the face in a neutral pose:
		// eyes and lids at their default spots, pupils centred at (0, -9), head at its Start
		// position, and limbs unrotated.
		if( this.CheckEnable_MouseInput() == true ){
			bClick = true ;
		
			go_Eye_L.GetComponent<RectTransform>().localPosition = new Vector3(-45f, 111f, 0.0f) ;
			go_Eye_R.GetComponent<RectTransform>().localPosition = new Vector3(45f, 111f, 0.0f) ;
			
			go_EyePoint_L.GetComponent<RectTransform>().localPosition = new Vector3(0f, -9f, 0.0f) ;
			go_EyePoint_R.GetComponent<RectTransform>().localPosition = new Vector3(0f, -9f, 0.0f) ;
			
			go_EyeLid_L.GetComponent<RectTransform>().localPosition = new Vector3(-45f, 105f, 0.0f) ;
			go_EyeLid_R.GetComponent<RectTransform>().localPosition = new Vector3(45f, 105f, 0.0f) ;
			
			cvs_Head.GetComponent<RectTransform>().localPosition = this.vecStartHead ;
			
			// One quaternion taken from the left arm, with z cleared, is written to both arms and
			// both legs, so all four share its x, y and w.
			Quaternion quaternion = cvs_Arm_L.GetComponent<RectTransform>().rotation ;
			quaternion.z = 0f ;
			cvs_Arm_L.GetComponent<RectTransform>().rotation = quaternion ;
			cvs_Arm_R.GetComponent<RectTransform>().rotation = quaternion ;
			
			go_Leg_L.transform.rotation = quaternion;
			go_Leg_R.transform.rotation = quaternion;
			
			this.nCtrActionStep = 0 ;
			
			// Records the press point so ProcssMouse can start tracking on this frame.
			vecPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		
			go_EyePoint_L.active = true;
			go_EyePoint_R.active = true;
			
			this.go_Eye_L.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/eyeL_0001" ) ;
			this.go_Eye_R.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/eyeR_0001" ) ;
			
			this.go_Mouse.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>( this.strColorPathName + "/mouth_0001" ) ;
			
		}
	
	}
	//------------------------------------------------------------------
	protected void OnMouseUp()
	{
		// Cleared unconditionally, so a release always ends tracking, even while input is
		// disabled.
		bClick = false ;
		if( this.CheckEnable_MouseInput() == true ){
			// After restoring a front-facing face, setting bBabyStateReset makes the next Update
			// reapply the current state's look and pose through CheckChangeBabyState.
			this.cvs_Head.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/head_0001" ) ;
			this.go_Mouse.transform.localPosition = new Vector3( 0f, 65f, 0.0f);
			
			go_Eye_L.GetComponent<RectTransform>().localPosition = new Vector3(-45f, 111f, 0.0f) ;
			go_Eye_R.GetComponent<RectTransform>().localPosition = new Vector3(45f, 111f, 0.0f) ;
			
			go_EyePoint_L.GetComponent<RectTransform>().localPosition = new Vector3(0f, -9f, 0.0f) ;
			go_EyePoint_R.GetComponent<RectTransform>().localPosition = new Vector3(0f, -9f, 0.0f) ;
			
			go_EyeLid_L.GetComponent<RectTransform>().localPosition = new Vector3(-45f, 105f, 0.0f) ;
			go_EyeLid_R.GetComponent<RectTransform>().localPosition = new Vector3(45f, 105f, 0.0f) ;
			
			go_Acc.GetComponent<RectTransform>().localPosition = new Vector3( 0f, 115f, 0f );
			this.SetHatImg(0);	
			
			G_Signal_Data.Instance.bBabyStateReset = true ;

		}
	}
	//------------------------------------------------------------------
	protected void OnMouseDrag()
	{
		// If input becomes disabled mid-drag, tracking stops and Update resumes animating.
		if( this.CheckEnable_MouseInput() == false ){
			bClick = false ;
		}
		if( bClick == true ){
			vecPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		}
	}

	
	//------------------------------------------------------------------
	protected bool CheckEnable_MouseInput()
	{
		// The bed step SLEEPING is the only condition that blocks mouse input here.
		if( G_Signal_Bed.Instance.eStep == G_Signal_Bed.STEP_BED.SLEEPING){
			return false ;		
		}	
		return true ;		
	}

	//------------------------------------------------------------------
	protected void SetHeadNodePos( int nDirection)
	{
		// Positions eyes, lids, mouth and accessory as one group for a head direction. 0 is front,
		// 1 left (-9 x), 2 up (+10 y), 3 down (-20 y) and 4 right (+9 x); any other value shifts
		// nothing.
		float base_Y_Eye_L = 111f ;
		float base_X_Eye_L = -45f ;
		float base_Y_Eye_R = 111f;
		float base_X_Eye_R = 45f;
		
		float addPos_Y = 0f;
		float addPos_X = 0f;
		
		switch( nDirection ){
		case 0 :
			addPos_Y = 0f;
			addPos_X = 0f;
			break;
		case 1 : 
			addPos_Y = 0f;
			addPos_X = -9f;
			break ;
		case 2 :
			addPos_Y = 10f ;
			addPos_X = 0f ;
			break;
		case 3 :
			addPos_Y = -20f ;
			addPos_X = 0f ;
			break;
		case 4 :
			addPos_Y = 0f;
			addPos_X = 9f;
			break ;
		}
		
		base_Y_Eye_L = base_Y_Eye_L + addPos_Y ;
		base_X_Eye_L = base_X_Eye_L + addPos_X ; 
		base_Y_Eye_R = base_Y_Eye_R + addPos_Y; 
		base_X_Eye_R = base_X_Eye_R + addPos_X;
		
	
		this.go_Eye_L.GetComponent<RectTransform>().localPosition = new Vector3( base_X_Eye_L, base_Y_Eye_L, 0.0f ) ;
		this.go_Eye_R.GetComponent<RectTransform>().localPosition = new Vector3( base_X_Eye_R, base_Y_Eye_R, 0.0f ) ;
		
		this.go_EyeLid_L.GetComponent<RectTransform>().localPosition = new Vector3(base_X_Eye_L, base_Y_Eye_L, 0.0f) ;
		this.go_EyeLid_R.GetComponent<RectTransform>().localPosition = new Vector3(base_X_Eye_R, base_Y_Eye_R, 0.0f) ;
			
		// The mouth is placed relative to the left eye. Facing front gives (0, 65), the spot
		// OnMouseUp also uses; facing down gives (0, 45).
		this.go_Mouse.GetComponent<Transform>().localPosition = new Vector3( base_X_Eye_L + (45.0f), base_Y_Eye_L - (46f), 0f );
		
		Vector3 hatPos = new Vector3( 0f, 117f ) ;
		
		// The accessory is offset by the same amount from (0, 117); facing left, for example, puts
		// it at (-9, 117).
		this.go_Acc.GetComponent<RectTransform>().localPosition = new Vector3( hatPos.x + addPos_X, hatPos.y + addPos_Y , 0.0f ) ;
		
		// The hat sprite variant uses the same direction numbers, so the hat turns with the face.
		this.SetHatImg( nDirection );
	}
		

	//------------------------------------------------------------------
	protected void ProcssMouse()
	{
		// nHeadState is published as 0 every frame and changes only while a press is being
		// tracked.
		G_Signal_Common.Instance.nHeadState = 0 ;
		if( this.bClick == true && this.CheckEnable_MouseInput() == true ){
			
			float scrHead_Y = cvs_Head.transform.position.y ;
			float scrHead_X = cvs_Head.transform.position.x ;
			// Dead zone: a pointer within 80 world units vertically and 100 horizontally of the
			// head keeps the front face.
			if( Mathf.Abs( scrHead_Y - vecPos.y ) <= 80f && Mathf.Abs( scrHead_X - vecPos.x ) <= 100f  ){
				G_Signal_Common.Instance.nHeadState = 0 ;
				cvs_Head.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/head_0001" ) ;
				
			}
			else{
				// Angle of the vector from pointer to head, from Atan2 in the range -π to π.
				// Within ±1.05 (about ±60°) the pointer is left of the head, giving state 1. From
				// -2.09 to -1.05 it is above (2), from 1.05 to 2.09 below (3), and otherwise right
				// (4). Example: a pointer 200 units left at the same height gives Atan2(0, 200) =
				// 0, which selects head_left.
				float rad = (float)Math.Atan2( scrHead_Y - vecPos.y , scrHead_X - vecPos.x) ; 
				if( rad <= 1.05f && rad >= -1.05f ){
					
					G_Signal_Common.Instance.nHeadState = 1 ;
					cvs_Head.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/head_left_0001" ) ;
					
				}
				else if( rad >= -2.09f && rad < -1.05f  ){
					
					G_Signal_Common.Instance.nHeadState = 2 ;
					cvs_Head.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/head_up_0001" ) ;
					
					
				}
				else if( rad > 1.05f && rad <= 2.09f  ){

					
					G_Signal_Common.Instance.nHeadState = 3 ;
					cvs_Head.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/head_down_0001" ) ;
				
				
					
				}
				else{
					
					G_Signal_Common.Instance.nHeadState = 4 ;
					cvs_Head.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/head_right_0001" ) ;
				
				}
			
				
			}

			// Moves features and hat to match the chosen direction before the pupils are aimed.
			SetHeadNodePos( G_Signal_Common.Instance.nHeadState );
			
			
			// process eye pints ... 
			
			Vector3 ptEye = go_EyePoint_L.GetComponent<RectTransform>().position;
			// Angle from pointer to left pupil. Negating its cosine and sine gives a unit vector
			// pointing from the pupil toward the pointer, which is scaled to 8 units.
			var radEye = Math.Atan2( ptEye.y - vecPos.y , ptEye.x - vecPos.x) ; 
		
			Vector3 ptEyePoint_L = go_EyePoint_L.GetComponent<RectTransform>().localPosition ;
		
			// All four quadrant branches give the same values, since sin(-a) equals -sin(a).
			// Example: a pointer straight right of the pupil gives angle π, so the offset is (8,
			// 0) before the base shift.
			if( vecPos.x <= ptEye.x && vecPos.y >= ptEye.y ){
				ptEyePoint_L.x = -( 8f * (float)Mathf.Cos((float)radEye) );
				ptEyePoint_L.y = 8f * (float)Mathf.Sin((float)-radEye) ;
			}
			else if( vecPos.x >= ptEye.x && vecPos.y >= ptEye.y ){
				ptEyePoint_L.x = -( 8f * (float)Mathf.Cos((float)radEye) );
				ptEyePoint_L.y = -(8f * (float)Mathf.Sin((float)radEye)) ;
			}
			else if( vecPos.x >= ptEye.x && vecPos.y <= ptEye.y ){
				ptEyePoint_L.x = -( 8f * (float)Mathf.Cos((float)radEye) );
				ptEyePoint_L.y = -( 8f * (float)Mathf.Sin((float)radEye) );
			}
			else{
				ptEyePoint_L.x = -( 8f * (float)Mathf.Cos((float)radEye) );
				ptEyePoint_L.y = -( 8f * (float)Mathf.Sin((float)radEye)) ;
			}
		
			
			
			// The right pupil is aimed the same way from its own position, so the two eyes
			// converge on a nearby pointer.
			Vector3 pt_EyeR = go_EyePoint_R.GetComponent<RectTransform>().position;
			var rad_EyeR = Math.Atan2( pt_EyeR.y - vecPos.y , pt_EyeR.x - vecPos.x) ; 
		
			Vector3 ptEyePoint_R = go_EyePoint_R.GetComponent<RectTransform>().localPosition ;
		
			if( vecPos.x <= pt_EyeR.x && vecPos.y >= pt_EyeR.y ){
				ptEyePoint_R.x = -( 8f * (float)Mathf.Cos((float)rad_EyeR) );
				ptEyePoint_R.y = 8f * (float)Mathf.Sin((float)-rad_EyeR) ;
			}
			else if( vecPos.x >= pt_EyeR.x && vecPos.y >= pt_EyeR.y ){
				ptEyePoint_R.x = -( 8f * (float)Mathf.Cos((float)rad_EyeR) );
				ptEyePoint_R.y = -(8f * (float)Mathf.Sin((float)rad_EyeR)) ;
			}
			else if( vecPos.x >= pt_EyeR.x && vecPos.y <= pt_EyeR.y ){
				ptEyePoint_R.x = -( 8f * (float)Mathf.Cos((float)rad_EyeR) );
				ptEyePoint_R.y = -( 8f * (float)Mathf.Sin((float)rad_EyeR) );
			}
			else{
				ptEyePoint_R.x = -( 8f * (float)Mathf.Cos((float)rad_EyeR) );
				ptEyePoint_R.y = -( 8f * (float)Mathf.Sin((float)rad_EyeR)) ;
			}

			// The -9 base matches the centred pupil set on press and release, so the example above
			// ends at (8, -9).
			ptEyePoint_L.y -= 9.0f;
			ptEyePoint_R.y -= 9.0f;
			
			go_EyePoint_L.GetComponent<RectTransform>().localPosition = ptEyePoint_L ;
			go_EyePoint_R.GetComponent<RectTransform>().localPosition = ptEyePoint_R ;
			
		}
	}

	//------------------------------------------------------------------
	protected void SetStateByBabyInit()
	{
		// Applies the still look for the current state: the shake animator off, the front head
		// sprite, chosen eye, lid and mouth sprites and visibility, and the front hat. It runs on
		// state changes and on colour changes. SHAKE turns the animator on instead.
		switch( G_Signal_Data.Instance.eBabyState ){
		case G_Signal_Data.BABY_STATE.HAPPY:
			SetAni_ShakeHead( false );
			cvs_Head.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/head_0001" ) ;
		
			this.go_Eye_L.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/eyeL_0002" ) ;
			this.go_Eye_R.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/eyeR_0002" ) ;
		
		
			this.go_EyePoint_L.active = false ;
			this.go_EyePoint_R.active = false ;
			
			this.go_EyeLid_L.active = false ;
			this.go_EyeLid_R.active = false ;
			SetHatImg( 0 );
			
			this.go_Mouse.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>( this.strColorPathName + "/mouth_0001" ) ;
			break;
		case G_Signal_Data.BABY_STATE.VERY_HAPPY:
			SetAni_ShakeHead( false );
			cvs_Head.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/head_0001" ) ;
		
			this.go_Eye_L.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/eyeL_0002" ) ;
			this.go_Eye_R.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/eyeR_0002" ) ;
		
			this.go_EyePoint_L.active = false ;
			this.go_EyePoint_R.active = false ;
			
			this.go_EyeLid_L.active = false ;
			this.go_EyeLid_R.active = false ;
			SetHatImg( 0 );
			this.go_Mouse.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>( this.strColorPathName + "/mouth_0001" ) ;
			break;
		case G_Signal_Data.BABY_STATE.NORMAL:
			SetAni_ShakeHead( false );
			cvs_Head.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/head_0001" ) ;
		
			this.go_Eye_L.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/eyeL_0001" ) ;
			this.go_Eye_R.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/eyeR_0001" ) ;
			
			this.go_EyePoint_L.active = true ;
			this.go_EyePoint_R.active = true ;
			
			this.go_EyeLid_L.active = false ;
			this.go_EyeLid_R.active = false ;
			SetHatImg( 0 );
			this.go_Mouse.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>( this.strColorPathName + "/mouth_0001" ) ;
			break;
		case G_Signal_Data.BABY_STATE.SLEEPY:
			SetAni_ShakeHead( false );
			cvs_Head.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/head_0001" ) ;
		
			this.go_Eye_L.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/eyeL_0001" ) ;
			this.go_Eye_R.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/eyeR_0001" ) ;
			
			this.go_EyeLid_L.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/eyeL_0003" ) ;
			this.go_EyeLid_R.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/eyeR_0003" ) ;
		
			this.go_EyePoint_L.active = true ;
			this.go_EyePoint_R.active = true ;
			this.go_EyeLid_L.active = true ;
			this.go_EyeLid_R.active = true ;
			SetHatImg( 0 );
			// Restarts the blink loop at step 0 from this moment, so the first blink comes 3 s
			// after entering SLEEPY.
			this.dtCtrLid = DateTime.Now;
			this.nLidStep = 0 ;
			this.go_Mouse.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>( this.strColorPathName + "/mouth_0002" ) ;
			break;
		case G_Signal_Data.BABY_STATE.SLEEPING:
			SetAni_ShakeHead( false );
			cvs_Head.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/head_0001" ) ;
		
			this.go_Eye_L.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/eyeL_0006" ) ;
			this.go_Eye_R.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/eyeR_0006" ) ;
		
			this.go_EyePoint_L.active = false ;
			this.go_EyePoint_R.active = false ;
			this.go_EyeLid_L.active = false ;
			this.go_EyeLid_R.active = false ;
			SetHatImg( 0 );
			this.go_Mouse.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>( this.strColorPathName + "/mouth_0002" ) ;
			break;
		case G_Signal_Data.BABY_STATE.VERY_BAD:
			SetAni_ShakeHead( false );
			cvs_Head.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/head_0001" ) ;
		
			this.go_Eye_L.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/eyeL_0001" ) ;
			this.go_Eye_R.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/eyeR_0001" ) ;
			
			this.go_EyeLid_L.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/eyeL_0004" ) ;
			this.go_EyeLid_R.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/eyeR_0004" ) ;
		
			this.go_EyePoint_L.active = true ;
			this.go_EyePoint_R.active = true ;
			this.go_EyeLid_L.active = true ;
			this.go_EyeLid_R.active = true ;
			SetHatImg( 0 );
			this.go_Mouse.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>( this.strColorPathName + "/mouth_0002" ) ;
			break;
		case G_Signal_Data.BABY_STATE.ANGRY:
			SetAni_ShakeHead( false );
			cvs_Head.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/head_0001" ) ;
		
			this.go_Eye_L.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/eyeL_0005" ) ;
			this.go_Eye_R.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/eyeR_0005" ) ;
			
			this.go_EyePoint_L.active = false ;
			this.go_EyePoint_R.active = false ;
			this.go_EyeLid_L.active = false ;
			this.go_EyeLid_R.active = false ;
			SetHatImg( 0 );
			this.go_Mouse.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>( this.strColorPathName + "/mouth_0003" ) ;
			break;
		case G_Signal_Data.BABY_STATE.EAT_READY:
			SetAni_ShakeHead( false );
			cvs_Head.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/head_0001" ) ;
		
			this.go_Eye_L.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/eyeL_0001" ) ;
			this.go_Eye_R.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/eyeR_0001" ) ;
		
			this.go_EyePoint_L.active = true ;
			this.go_EyePoint_R.active = true ;
			
			this.go_EyeLid_L.active = false ;
			this.go_EyeLid_R.active = false ;
			SetHatImg( 0 );
			this.go_Mouse.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>( this.strColorPathName + "/mouth_0003" ) ;
			break;
		case G_Signal_Data.BABY_STATE.EAT_FOOD1:
			SetAni_ShakeHead( false );
			cvs_Head.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/head_0001" ) ;
		
			this.go_Eye_L.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/eyeL_0001" ) ;
			this.go_Eye_R.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/eyeR_0001" ) ;
		
			this.go_EyePoint_L.active = true ;
			this.go_EyePoint_R.active = true ;
			
			this.go_EyeLid_L.active = false ;
			this.go_EyeLid_R.active = false ;
			SetHatImg( 0 );
			
			// Restarts the 200 ms mouth timer so chewing begins counting from state entry.
			this.dtCtrMouse = DateTime.Now ;
			nMouseStep = 0 ;
			this.go_Mouse.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>( this.strColorPathName + "/mouth_0001" ) ;
			break;
		case G_Signal_Data.BABY_STATE.EAT_FOOD3:
			SetAni_ShakeHead( false );
			cvs_Head.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/head_0001" ) ;
		
			this.go_Eye_L.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/eyeL_0001" ) ;
			this.go_Eye_R.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/eyeR_0001" ) ;
		
			this.go_EyePoint_L.active = true ;
			this.go_EyePoint_R.active = true ;
			this.go_EyeLid_L.active = false ;
			this.go_EyeLid_R.active = false ;
			SetHatImg( 0 );
			this.dtCtrMouse = DateTime.Now ;
			nMouseStep = 0 ;
			this.go_Mouse.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>( this.strColorPathName + "/mouth_0001" ) ;
			break;
		case G_Signal_Data.BABY_STATE.TOOTH_RINSING:
			SetAni_ShakeHead( false );
			cvs_Head.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/head_0001" ) ;
		
			this.go_Eye_L.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/eyeL_0001" ) ;
			this.go_Eye_R.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/eyeR_0001" ) ;
		
			this.go_EyePoint_L.active = true ;
			this.go_EyePoint_R.active = true ;
		
			this.go_EyeLid_L.active = false ;
			this.go_EyeLid_R.active = false ;
			SetHatImg( 0 );
			
			this.dtCtrMouse = DateTime.Now ;
			nMouseStep = 0 ;
			this.go_Mouse.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>( this.strColorPathName + "/mouth_0001" ) ;
			break;
		case G_Signal_Data.BABY_STATE.SHIT:
			SetAni_ShakeHead( false );
			cvs_Head.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/head_0001" ) ;
		
			this.go_Eye_L.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/eyeL_0005" ) ;
			this.go_Eye_R.GetComponent<Image>().sprite = Resources.Load<Sprite>(this.strColorPathName + "/eyeR_0005" ) ;
		
			this.go_EyePoint_L.active = false ;
			this.go_EyePoint_R.active = false ;
			this.go_EyeLid_L.active = false ;
			this.go_EyeLid_R.active = false ;
			SetHatImg( 0 );
			this.go_Mouse.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>( this.strColorPathName + "/mouth_0001" ) ;
			
			break;
		case G_Signal_Data.BABY_STATE.SHAKE:
			// Only switches to the animator; the face sprites are left as they were because
			// SetAni_ShakeHead hides them.
			SetAni_ShakeHead( true );
			break ;
		}
		
	}

	//------------------------------------------------------------------
	protected void PlaySound_Happy()
	{
		// Random.Range with integer bounds excludes the upper bound, so idx runs from 0 to 3,
		// matching the four happy sources.
		int idx = UnityEngine.Random.Range( 0, 4 );
		Audio_VeryHappy[idx].Play();
	}
	//------------------------------------------------------------------
	protected void PlaySound_Bad()
	{
		int idx = UnityEngine.Random.Range( 0, 2 );
		Audio_VeryBad[idx].Play();
	}
	//------------------------------------------------------------------
	protected void PlaySound_Angry()
	{
		int idx = UnityEngine.Random.Range( 0, 2 );
		Audio_Angry[idx].Play();
	}
	//------------------------------------------------------------------
	protected void PlaySound_Shit()
	{
		int idx = UnityEngine.Random.Range( 0, 2 );
		Audio_Shit[idx].Play();
	}

	//------------------------------------------------------------------
	protected void CheckChangeBabyState()
	{
		// Runs once per state change, or whenever bBabyStateReset is set (Start and mouse
		// release). The state's look is applied first, then the pose is reset.
		if( this.eBeforeState != G_Signal_Data.Instance.eBabyState || G_Signal_Data.Instance.bBabyStateReset == true ){
			this.SetStateByBabyInit();
			
			// The head goes to local (0, -30) here, not to vecStartHead.
			this.cvs_Head.GetComponent<RectTransform>().localPosition = new Vector3( 0f, -30f, 0f );
			
			this.cvs_Arm_L.GetComponent<RectTransform>().rotation = new Quaternion();
			this.cvs_Arm_R.GetComponent<RectTransform>().rotation = new Quaternion();
			
			this.go_Leg_L.transform.rotation = new Quaternion();
			this.go_Leg_R.transform.rotation = new Quaternion();
			
			// Legs return to rest at y -130, the height Action_Angry's -126 and -134 limits are
			// measured from.
			this.go_Leg_L.transform.localPosition = new Vector3( -50f, -130f, 0f );
			this.go_Leg_R.transform.localPosition = new Vector3( 50f, -130f, 0f );
			
			// Timer and counter restart so the timed states measure from entry.
			this.dtCtrTime = DateTime.Now;
			this.ntmCount = 0;
						
			// Storing the state and clearing the flag makes this block run once per change rather
			// than every frame.
			this.eBeforeState = G_Signal_Data.Instance.eBabyState;
			G_Signal_Data.Instance.bBabyStateReset = false ;
			
			this.nCtrActionStep = 0 ;
			
			// Entry sounds play for four states only; all others enter silently.
			switch( G_Signal_Data.Instance.eBabyState ){
			case G_Signal_Data.BABY_STATE.VERY_HAPPY :
				this.PlaySound_Happy();
				break ;
			case G_Signal_Data.BABY_STATE.VERY_BAD :
				this.PlaySound_Bad();
				break ;
			case G_Signal_Data.BABY_STATE.ANGRY :
				this.PlaySound_Angry();
				break ;
			case G_Signal_Data.BABY_STATE.SHIT :
				this.PlaySound_Shit();
				break ;

			}
		}

	}

	/// <summary>
	/// Compares each avatar slot with the last applied value and updates only changed slots. Slot 0
	/// is the hat and slot 1 the accessory. Reaching any higher slot that has changed returns,
	/// which ends the loop.
	/// </summary>
	protected void CheckBabyAvatar()
	{
		for( int ctr = 0 ; ctr < (int)G_Signal_Data.BABY_AVATAR.MAX ; ctr++){
			if( G_Signal_Data.Instance.BabyAvatar[ctr] != BeforeBabyAvatar[ctr]){
				GameObject goAvatar;
				string pathBabyAvatar = "5_cloth/";
				switch( ctr){
				case 0 :
					goAvatar = go_Hat;
					pathBabyAvatar = pathBabyAvatar + "hat_" ;
					break;
				case 1 :
					goAvatar = go_Acc;
					pathBabyAvatar = pathBabyAvatar + "acc_" ;
					break;
				default :
					return;
				}
				
				
				
				// A value of 0 hides the object. Other values load a four-digit padded name; for
				// example, accessory 3 gives "5_cloth/acc_0003".
				if( G_Signal_Data.Instance.BabyAvatar[ctr] == 0 ){
					goAvatar.active = false ;
				}
				else{
					goAvatar.active = true ;
					if( G_Signal_Data.Instance.BabyAvatar[ctr] >= 10){
						pathBabyAvatar = pathBabyAvatar + "00" + G_Signal_Data.Instance.BabyAvatar[ctr].ToString();
					}
					else{
						pathBabyAvatar = pathBabyAvatar + "000" + G_Signal_Data.Instance.BabyAvatar[ctr].ToString();
					}

					goAvatar.GetComponent<Image>().sprite = Resources.Load<Sprite>( pathBabyAvatar ) ;
				}
				
				// Recorded after handling so the same value is not reloaded on later checks.
				BeforeBabyAvatar[ctr] = G_Signal_Data.Instance.BabyAvatar[ctr];
			}
		}
	}

	protected void CheckBabyColor(){
		// Acts only on a change. Colours -1 to 5 map to a folder; any other value keeps the
		// previous folder but still reapplies the look and is recorded.
		if( this.nBeforeColor != G_Signal_Data.Instance.nBabyColor ){
			
			switch( G_Signal_Data.Instance.nBabyColor ){
			case -1 :
				this.strColorPathName = "baby";
				break ;
			case 0 :
				this.strColorPathName = "baby_yellow";
				break ;
			case 1 :
				this.strColorPathName = "baby_blue";
				break ;
			case 2 :
				this.strColorPathName = "baby_red";
				break ;
			case 3 :
				this.strColorPathName = "baby_green";
				break ;
			case 4 :
				this.strColorPathName = "baby_pink";
				break ;
			case 5 :
				this.strColorPathName = "baby_purple";
				break ;
			}
			
			// Reapplies the state's face sprites from the new folder before the arms and body are
			// reloaded.
			SetStateByBabyInit();
			
			this.cvs_Arm_L.GetComponent<Image>().sprite = Resources.Load<Sprite>( this.strColorPathName + "/armL_0001" ) ;
			this.cvs_Arm_R.GetComponent<Image>().sprite = Resources.Load<Sprite>( this.strColorPathName + "/armR_0001" ) ;
			
			this.go_Body.GetComponent<Image>().sprite = Resources.Load<Sprite>( this.strColorPathName + "/body_0001" ) ;
			
			this.nBeforeColor = G_Signal_Data.Instance.nBabyColor ;
		}
	}

	/// <summary>
	/// Active only in the SLEEPING play type. nBabySpecialCtr 2 to 7 selects a blanket pose,
	/// applied every frame while the counter holds that value; 0 and 1 do nothing.
	/// </summary>
	protected void Special_Action()
	{
		if( G_Signal_Data.Instance.ePlayType == G_Signal_Data.PLAY_TYPE.SLEEPING){
		
			switch( G_Signal_Common.Instance.nBabySpecialCtr ){
			case 0 :
				break;
			case 1 :
				break;
			case 2 :
				this.Action_Blanket_2();
				break;
			case 3 :
				this.Action_Blanket_3();
				break;
			case 4 : 
				this.Action_Blanket_4();
				break;
			case 5 :
				this.Action_Blanket_5();
				break;
			case 6 :
				this.Action_Blanket_6();
				break;
			case 7 :
				this.Action_Blanket_7();
				break;
			}
		}
	}

	//------------------------------------------------------------------
	private void Update()
	{
		// The first frame checks avatars again in case the shared data changed after Start.
		if( bFirst == true ){
			CheckBabyAvatar();
			bFirst = false ;
		}

		// Colour is checked every frame, even while the baby is held.
		this.CheckBabyColor();
		// While the baby is held, the whole state machine pauses, so timed states do not advance
		// their phases.
		if( this.bClick == false ){
			
			// A nonzero special counter bypasses state checks, so a state change that arrives
			// during the blanket sequence is applied once the counter returns to 0.
			if( G_Signal_Common.Instance.nBabySpecialCtr == 0 ){
			
				this.CheckChangeBabyState();
			
				switch( G_Signal_Data.Instance.eBabyState ){	
				case G_Signal_Data.BABY_STATE.HAPPY:
					this.Action_Happy();
					break;
				case G_Signal_Data.BABY_STATE.VERY_HAPPY:
					this.Action_VeryHappy();
					break;
				case G_Signal_Data.BABY_STATE.NORMAL:
					this.Action_Normal();
					break;
				case G_Signal_Data.BABY_STATE.SLEEPY:
					this.Action_Sleepy() ;
					break;
				case G_Signal_Data.BABY_STATE.ANGRY:
					this.Action_Angry();
					break;
				case G_Signal_Data.BABY_STATE.EAT_READY : 
					this.Action_Eat_Ready() ;
					break;
				case G_Signal_Data.BABY_STATE.EAT_FOOD1 : 
					this.Action_Eat_Food1() ;
					break;
				case G_Signal_Data.BABY_STATE.EAT_FOOD3 : 
					this.Action_Eat_Food3() ;
					break;
				case G_Signal_Data.BABY_STATE.TOOTH_RINSING : 
					this.Action_Tooth_Rinsing() ;
					break;
				case G_Signal_Data.BABY_STATE.SHIT : 
					this.Action_Shit() ;
					break ;
				case G_Signal_Data.BABY_STATE.SHAKE :
					this.Action_Shake() ;
					break ;
				}
			}
			else{
				this.Special_Action() ;
			}
			
		}
		
		// Avatar changes flagged by other code, and pointer tracking, run only outside the special
		// sequence; the flag is cleared after it is applied.
		if( G_Signal_Common.Instance.nBabySpecialCtr == 0 ){
			if( G_Signal_Common.Instance.bChangeBabyAvatar == true ){
				this.CheckBabyAvatar() ;
				G_Signal_Common.Instance.bChangeBabyAvatar = false;
			}
			this.ProcssMouse();
		}
	}
}
