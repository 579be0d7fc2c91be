/*
 * Fades a sprite from transparent to opaque in timed steps, then loads the scene whose index is in
 * fadeToLevel.
 */
using UnityEngine;

public class FadeToBlack : MonoBehaviour {

	public SpriteRenderer m_sprite;
	public int fadeToLevel;
	
	private float m_fade;
	private float m_nextFadeTime;

	// Use this for initialization
	void Start () {
		m_sprite.color = new Color(1, 1, 1, 0);
		m_nextFadeTime = 0f;
	}
	
	// Update is called once per frame
	void Update () {
		// m_fade starts at 0 and reaches 1.04 after 13 steps; the frame after that, the else
		// branch loads the level.
		if(m_fade < 1 && Time.time > m_nextFadeTime) {
			m_fade += 0.08f;
			m_sprite.color = new Color(1, 1, 1, m_fade);
			m_nextFadeTime = Time.time + 0.025f;
		}

		else {
			if(m_fade >= 1){
				Application.LoadLevel(fadeToLevel);
			}
		}
	}
}
