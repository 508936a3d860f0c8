using UnityEngine;

/// <summary>
/// On the ice cube: time runs from 0 to 1 over m_OneLoopLength seconds, then starts again, while
/// m_AnimateAutomatically is set. animationSpeedUp and animationSpeedDown change the pace by the
/// given percentage.
/// </summary>
public class MeshMorpher : MonoBehaviour {

	public float time;
	public float m_OneLoopLength = 1f;
	public bool m_AnimateAutomatically;
	public float m_Pace = 1f;

	void Update(){
		if(m_AnimateAutomatically){
			time += Time.deltaTime * m_Pace / m_OneLoopLength;
			if(time > 1f){
				time -= 1f;
			}
		}
	}

	void animationSpeedUp(float percent){
		m_Pace *= 1f + percent / 100f;
	}

	void animationSpeedDown(float percent){
		m_Pace /= 1f + percent / 100f;
	}
}
