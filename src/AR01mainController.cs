/*
 * Drives a burner scene: a toggle lights a flame and starts an ice-cube mesh animation, and Update
 * then raises or caps a thermometer sprite from that animation's progress. The more and less
 * buttons change a temperature value that turns a dial and picks the flame colour and gas-sound
 * pitch. Turning the burner off after it has been on loads scene "AR02".
 */
using UnityEngine;

public class AR01mainController : MonoBehaviour {

	public UISprite thermometer;
	public bool  isFireOn = false;

	public UIToggle burner;
	public GameObject flame;
	public GameObject temperatureSwitch;
	public float flameSpeed = 50f;
	public float temperature = 0;

	ParticleSystem flameParticles;

	public Color coldColor, hotColor, mediumColor;
	public AudioSource gasSound;
	public UIButton moreButton;
	public UIButton lessButton;

	public bool isPlus = true;
	public bool isMinus = false;


	public float speed = 50f; // For Animation

	public float timer; // For thermometer setting
	public GameObject iceCube;
	float addValue = 1f;
	float yVelocity;
	float temp;


	bool firstRun;
	void Awake(){

		// Cached here because Update writes the start colour every frame; flame must carry a
		// ParticleSystem.
		flameParticles = flame.GetComponent<ParticleSystem> ();
		flameParticles.playbackSpeed = flameSpeed;



	}

	// Use this for initialization
	void Start () {





		// Restores normal time in case an earlier scene left it changed.
		Time.timeScale = 1;

		Prime31.EtceteraAndroid.hideProgressDialog ();

	}
	
	// Update is called once per frame
	void Update () {



		if(burner.value){


			// IF FIRE ON, Thermometer rise
			timer = iceCube.GetComponent<MeshMorpher>().time;

			// Fill grows by 1/200 = 0.005 per frame once the morph time passes 0.6, and by 1/800 =
			// 0.00125 per frame between 0.15 and 0.6 until it reaches 0.248; a time of exactly 0.6
			// matches neither branch.
			if(timer > 0.6f){
				thermometer.fillAmount += addValue/200;

			}

			else if(timer > 0.15f && timer < 0.6f){
				if(thermometer.fillAmount<0.248f){
					thermometer.fillAmount += addValue/800;
				}
				
				
				
			}
		}


		// IF FIRE OFF, Thermometer fall
		if(!burner.value){
			// With the burner off, the fill is capped at 0.165 in one step rather than lowered
			// gradually.
			if(thermometer.fillAmount > 0.165f){
				thermometer.fillAmount = 0.165f;



			}
		}

		// Set Temperature
		// TARGET temp 0~45 >> 0~90deg
		temp = Mathf.Clamp(temperature, 0, 45);
		// A temperature from 0 to 45 becomes a turn of 0 to 90 degrees about y; 30 gives 60
		// degrees.
		temperatureSwitch.transform.localEulerAngles = new Vector3(0,temp*2,0);


		// if Temp = 0~20
		if(temperature == 0 || temperature > 0 || temperature < 20f)
		{
			flameParticles.startColor = hotColor;
			gasSound.pitch = 0.1f;

		}

		// if Temp = 20~40
		if(temperature > 20.1f && temperature < 40f)
		{
			// Color.Lerp clamps its t to 1, so a t of 10 yields mediumColor exactly; these blocks
			// run after the first one, so at higher temperatures their colour and pitch replace
			// the ones set above.
			flameParticles.startColor = Color.Lerp(hotColor, mediumColor, 10);
			gasSound.pitch = 1;
		}

		// if Temp = 40~45
		if(temperature > 40.8f)
		{

			flameParticles.startColor = Color.Lerp(mediumColor, coldColor, 10);
			gasSound.pitch = 1.5f;
			
		}

	}

	public void OnFire(){

		// The toggle calls this on each change; the off branch reloads only after at least one on,
		// which firstRun records.
		if(burner.value){
			iceCube.GetComponent<MeshMorpher>().m_OneLoopLength = 30f;
			isFireOn = true;
			flame.GetComponent<ParticleSystem>().Play();
			GetComponent<AudioSource>().Play();


			iceCube.GetComponent<MeshMorpher>().m_AnimateAutomatically = true;


			firstRun = true;
		}

		else if(firstRun){
			OnReset();
		}

	}

	public void OnMore(){
		isPlus = true;
		isMinus = false;


		// ANIMATION SPEED
		if(temperature < 60){

			// Each press gives (t+1)*2: 0 → 2 → 6 → 14 → 30 → 62, after which 62 is not below 60
			// and the value stays.
			temperature++;
			temperature = temperature * 2f;
		}

		//animationSpeedUp
		iceCube.SendMessage("animationSpeedUp", speed);

	}

	public void OnLess(){
		isPlus = false;
		isMinus = true;

		// ANIMATION SPEED
		if(temperature > 0){

			// Each press gives (t-1)/2: 30 → 14.5 → 6.75.
			temperature--;
			temperature = temperature / 2f;
		}

		//animationSpeedDown
		iceCube.SendMessage("animationSpeedDown", speed);

	}

	void OnReset(){

		Application.LoadLevel("AR02");
	}

}
