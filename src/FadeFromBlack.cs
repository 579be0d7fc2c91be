/*
 * Fades a sprite from opaque to transparent in fixed steps, then deactivates its own object.
 */
using UnityEngine;

public class FadeFromBlack : MonoBehaviour {

	public SpriteRenderer m_sprite;

	private float m_nextFadeTime;
	private float m_fade = 1f;

	// Use this for initialization
	void Start () {
		m_sprite.color = new Color(1, 1, 1, 1);
		m_nextFadeTime = 0f;
	}
	
	// Update is called once per frame
	void Update () {
		// From alpha 1, 13 steps of 0.08 are needed to reach -0.04, each at least 0.025s apart, so
		// the fade takes about a third of a second.
		if(m_fade > 0 && Time.time > m_nextFadeTime) {
			m_fade -= 0.08f;
			m_sprite.color = new Color(1, 1, 1, m_fade);
			m_nextFadeTime = Time.time + 0.025f;
		}

		else {
			if(m_fade <= 0){
				gameObject.SetActive(false);
			}
		}
	}
}
