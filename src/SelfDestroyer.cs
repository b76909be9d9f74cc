/*
 * Counts m_lifeTime down by frame time and destroys its GameObject once it reaches zero.
 */
using UnityEngine;

[AddComponentMenu( "CalsaNex/Util/SelfDestroyer" )]
public sealed class SelfDestroyer : MonoBehaviour
{
	public float m_lifeTime = 1f;

	public void Update()
	{
		m_lifeTime -= Time.deltaTime;
		if( m_lifeTime <= 0f ) {
			Destroy( gameObject );
		}
	}
}
