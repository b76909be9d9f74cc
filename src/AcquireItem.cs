/*
 * Hands a drop to the player once a collider stays in this object's trigger: gold for an id of -1,
 * otherwise the item id, each with its own sound and effect, and then the object is destroyed.
 * DropInfo must be set before the first pickup.
 */
using UnityEngine;
using Shared;
using SharedEngine;
using SharedEngine.Game;
using SharedEngine.UI;

public class AcquireItem : MonoBehaviour
{
	private bool m_isConsume = false;
	public bool IsConsume
	{
		set { m_isConsume = value; }
	}

	private DropInfo m_dropInfo = null;
	internal DropInfo DropInfo
	{
		set { m_dropInfo = value; }
	}
	
	public void Awake ()
	{

	}

	public void Start()
	{

	}
	
	public void OnTriggerStay(Collider collider)
	{
        if (m_delayTime > 0.0f)
            return;

        Acquire();
	}
	
	public void Acquire()
	{
		if (m_isConsume == true)
			return;

		// Id -1 marks a gold drop, and its amount is also printed on the effect's text box.
		if (m_dropInfo.id == -1)
		{
			PlayData.AddGold(m_dropInfo.gold);
			SoundPlayer.Instance.Play(SoundData.SFX.sfx_coinget.ToString());
		    Effect effect = EffectPlayer.Play("fx_ui_gold", transform.position);
		    effect.GetComponent<DynamicTextBox>().SetText(m_dropInfo.gold);
		}
		else
		{
            PlayData.AcquireDropItem(m_dropInfo.id);
            SoundPlayer.Instance.Play(SoundData.SFX.sfx_boxget.ToString());
            EffectPlayer.Play("fx_ui_item", transform.position);
		}

		m_isConsume = true;
		Destroy(base.gameObject);
	}

    /// <summary>
    /// Starts at one second and is lowered each frame in Update, and OnTriggerStay ignores contact
    /// until it reaches zero or below.
    /// </summary>
    private float m_delayTime = 1f;
    public void Update()
    {
        m_delayTime -= Time.deltaTime;
    }
}
