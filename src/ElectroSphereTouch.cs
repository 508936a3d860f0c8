/*
 * Drives multi-touch lightning on a sphere: each touch's fingerId picks one LightningBolt found
 * under lightningContainer, and a touch that starts on the sphere collider moves that bolt to the
 * touched point, plays its audio and shows its sprite. playingBolts counts bolts with playing
 * audio and keeps electroLight on and flickering while it is above zero. UI callbacks ChangeColor
 * and IntensitySlider set gas and intensityIndex, then SwapGas pushes the matching texture, light
 * colour, speed, scale and pitch to every bolt.
 */
using UnityEngine;

public class ElectroSphereTouch : MonoBehaviour {

	public SphereCollider sphere;

	public Transform lightningContainer;
	LightningBolt[] map;

	public Light electroLight;
	float intensityLight,intensityStartLight;
	public float baseSpeed=2f;
	public float baseScale=2.45f;
	public Texture2D[] neon;
	public Color neonLight;
	public Texture2D[] xeno;
	public Color xenoLight;
	public Texture2D[] kripton;
	public Color kriptonLight;
	public Texture2D[] Default;
	public Color DefaultLight;

	int intensityIndex;
	GasEnum gas;
	int playingBolts;

	void Awake()
	{
		// Bolt order here fixes which fingerId drives which bolt, so at most map.Length touches
		// act at once.
		map = lightningContainer.GetComponentsInChildren<LightningBolt>();
		intensityLight = intensityStartLight = electroLight.intensity;
		intensityIndex = 1; //medium
		Time.timeScale = 1;

		electroLight.enabled = false;
	}

	void Update()
	{
		if(Input.touchCount > 0)
		{
			foreach(var touch in Input.touches)
			{
				// Touches with no matching bolt are skipped before any array access.
				if(touch.fingerId >= map.Length) continue;
				RaycastHit hit = new RaycastHit();
				Ray ray = Camera.main.ScreenPointToRay(touch.position);
				Physics.Raycast(ray, out hit);

				if (touch.phase == TouchPhase.Began) 
				{
					if (hit.transform == sphere.transform) 
					{
						OnTouchDown (hit.point, touch.fingerId);
						electroLight.enabled=true;
					}
				}

				if (touch.phase == TouchPhase.Moved) 
				{
					if (map [touch.fingerId].isTouchMoving) 
					{
						// Sliding off the sphere passes Vector3.zero, which OnTouch reads as "off
						// sphere" and parks the bolt at the sphere centre with its audio paused.
						if (hit.transform != sphere.transform) 
						{
							OnTouch (Vector3.zero, touch.fingerId);
						}
						else
							OnTouch (hit.point, touch.fingerId);

					}
				}

				if (touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended) 
				{
					OnTouchUp (touch.fingerId);
					// The light stays on only while another finger still has a bolt playing.
					electroLight.enabled = playingBolts > 0;
				}
			}
		}

		// The light flickers between the start intensity and (1 + index) times it, so index 1
		// gives up to double.
		if(playingBolts>0)electroLight.intensity = Random.Range(intensityStartLight,intensityStartLight*(1+intensityIndex));


	}

	void OnTouchDown(Vector3 point, int fingerID)
	{
		map[fingerID].isTouchMoving = true;
		OnTouch (point, fingerID);
	}

	void OnTouchUp(int fingerID)
	{
		// The bolt is first sent back to the sphere centre, then its audio and sprite are shut
		// off.
		OnTouch(sphere.transform.position, fingerID);
		map[fingerID].isTouchMoving = false;
		map [fingerID].audio.Stop ();
		map [fingerID].touchSprite.gameObject.SetActive (false);
		electroLight.intensity = intensityStartLight;
		playingBolts--;

	}

	void OnTouch(Vector3 point,int fingerID)
	{
		if(fingerID<map.Length)
		{
			// Only a bolt whose audio was playing changes the count, so repeated off-sphere moves
			// do not decrement it twice.
			if (point == Vector3.zero) {
				if(map[fingerID].audio.isPlaying)playingBolts--;
				point = sphere.transform.position;
				map [fingerID].audio.Pause ();
				map [fingerID].touchSprite.gameObject.SetActive (false);
				electroLight.intensity = intensityStartLight;
				}
			else 
				if(!map[fingerID].audio.isPlaying)
				{
					map [fingerID].audio.Play ();
					map [fingerID].touchSprite.gameObject.SetActive (true);
					playingBolts++;
				}

			map[fingerID].transform.position = point;
			map[fingerID].touchSprite.LookAt(point);

		}
	}

	public void ChangeColor()
	{

		switch(UIToggle.current.name)
		{
		case("0_Toggle_Default"):
		{	
			// Each toggle change fires this callback; acting only when the value is true ignores
			// the toggle being switched off.
			if(UIToggle.current.value)
			{	gas = GasEnum.Default;
				SwapGas();}
		}
		break;
		case("1_Toggle_Neon"):
		{
			if(UIToggle.current.value)
			{	gas = GasEnum.neon;
				SwapGas();}
		}
		break;
		case("2_Toggle_Argon"):
		{
			if(UIToggle.current.value)
			{	gas = GasEnum.xeno;
				SwapGas();}
		}
		break;
		case("3_Toggle_Xenon"):
		{
			if(UIToggle.current.value)
			{	gas = GasEnum.kripton;
				SwapGas();}
		}
		break;
		default:
			break;
		}
	}

	public void IntensitySlider()
	{
		// The 0–1 slider maps to a texture index, e.g. with three neon textures 0.6 × 2 = 1.2
		// rounds to 1.
		intensityIndex = Mathf.RoundToInt(UIProgressBar.current.value * (neon.Length-1));
		if (intensityIndex >= neon.Length) intensityIndex = neon.Length -1;
		SwapGas();
	}

	void SwapGas()
	{
		// Every gas array is indexed with a value bounded by neon.Length, so each needs at least
		// that many textures.
		Texture2D tex = neon [intensityIndex];
		Color li = Color.white;
		float speed = baseSpeed;
		float scale = baseScale;
		
		switch (gas) 
		{
			case(GasEnum.neon):
			{
				li = neonLight;
				tex = neon [intensityIndex];
				break;
			}
			case(GasEnum.xeno):
			{
				li = xenoLight;
				tex = xeno [intensityIndex];
				break;
			}
			case(GasEnum.kripton):
			{
				li = kriptonLight;
				tex = kripton [intensityIndex];
				break;
			}
			case(GasEnum.Default):
			{
				li = DefaultLight;
				tex = Default [intensityIndex];
				break;
			}

		}

		// Index 0, 1, 2 give factors 0.8, 1.0, 1.2; pitch below gives 0.9, 1.0, 1.1.
		speed = baseSpeed*(0.8f+intensityIndex/5f);
		scale = baseScale*(0.8f+intensityIndex/5f);

		for(int i=0; i<map.Length; i++)
		{
			map[i].renderer.material.mainTexture = tex;
			map[i].speed = speed;
			map[i].scale = scale;
			map[i].audio.pitch = 0.9f+intensityIndex/10f;
		}

		electroLight.color = li;

	}




}
