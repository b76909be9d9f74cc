/*
 * Sets up a battle character from a list of initialization parameters and links friend companions
 * to it. On first initialization it creates six cardmon anchors and two friend anchors as
 * children. It then walks the parameters in order and handles each by its runtime type: a Vector3
 * moves the character, a Quaternion rotates it, a CharacterStatus performs the full battle setup,
 * and a CharacterProperty applies card scale with navigation off. Because parameters are applied
 * in sequence, a later CharacterProperty replaces the property taken from an earlier
 * CharacterStatus.
 */
using System;

using UnityEngine;

using SharedEngine;
using SharedEngine.Game;
using SharedEngine.UI;
using SharedEngine.Command;

using Shared.Data;
using Shared.UnityDebug;

//! \~korean MR 게임에서 사용되는 캐릭터
public sealed class Character : MRCharacter
{
#region EVENT
#endregion

#region 데이터멤버
	/// <summary>
	/// Set either from the status's Property or directly from a CharacterProperty parameter.
	/// BattleType reads it without a null check, so it needs initialization first.
	/// </summary>
	private CharacterProperty           m_property = null;
	private CharacterStatus             m_status = null;
	private GameObject[]                m_friendsPos;
    private GameObject[]                m_cardmonPos;
#endregion

#region 프로퍼티
    public override MR.BattleType BattleType
    {
        get { return m_property.battleType; }
    }

    internal DataBinder                 DataBinder { get { return m_status.DataBinder; } }
    public override Status              Status { get { return m_status; } }
    public CharacterProperty            Property { get { return m_property; } }
	internal GameObject[]               CardonPositions { get { return m_cardmonPos;} }
	internal GameObject[]               FriendPositions { get { return m_friendsPos; } }

#endregion

//! \~korean  prototype : IMainInitialize	생성자 Awake
protected override void OnPostInitialize( object[] parameters)
    {
        // CardmonPos
        if (m_cardmonPos == null)
        {
            // Created only once per object, so reuse after a restore keeps the existing anchors
            // rather than duplicating them.
            m_cardmonPos = new GameObject[6];
            for (int i = 0; i < 6; ++i)
            {
                m_cardmonPos[i] = new GameObject(string.Format("CardmonPos{0}", i));
                m_cardmonPos[i].transform.parent = transform;
                m_cardmonPos[i].transform.localPosition = Constant.CardmonPos[i];
            }
        }
		// Friend Pos
		if( m_friendsPos == null)
        {
			// There are exactly two friend anchors, mirrored left and right behind the character.
			// MakeFriend indexes this array by friend order.
			m_friendsPos = new GameObject[2];
			m_friendsPos[0] = new GameObject( "FriendPos0");
			m_friendsPos[0].transform.parent = transform;
			m_friendsPos[0].transform.localPosition = new Vector3( 2, 0, -1);
			m_friendsPos[1] = new GameObject( "FriendPos1");
			m_friendsPos[1].transform.parent = transform;
			m_friendsPos[1].transform.localPosition = new Vector3( -2, 0, -1);
		}

        foreach ( var parameter in parameters )
        {
            if (parameter is Vector3) // 포지션 세팅
            {
                // NaveMeshAgent 가 기록한 이전 Position이 새로운 Positop과 충돌이 나면 NavMeshAgent.Warp이 실패.
                NavMeshAgent.enabled = false;
                transform.position = ( Vector3 )parameter;
                NavMeshAgent.enabled = true;
            }
            else if (parameter is Quaternion)
            {
                transform.rotation = ( Quaternion )parameter;
			}
            else if (parameter is CharacterStatus)
            {
                m_status = parameter as CharacterStatus;
                m_property = m_status.Property;
                                
                // Set Circle
                if ( null == m_circle)
                {
                    // The circle prefab path comes from the element name in lower case; for
                    // example, an element of Fire gives Global/circle_fire.
                    string circleName = string.Format( "Global/circle_{0}", m_property.element.ToString().ToLower());
                    UnityEngine.Object circleObject  = Resources.Load( circleName);
                    m_circle = Instantiate( circleObject) as GameObject;
                    // Reparenting keeps the world rotation and so changes localRotation. Saving
                    // and restoring it keeps the prefab's own rotation relative to the character.
                    var originRot = m_circle.transform.localRotation;
                    m_circle.transform.parent = transform;
                    m_circle.transform.localPosition = Vector3.zero;
                    m_circle.transform.localRotation = originRot;
                }
                tag = "Character";
                HitEffect1          = m_property.hitEffect1;
                HitEffect2          = m_property.hitEffect2;
                HitSound            = m_property.hitSound;
                TargetEffect        = m_property.targetEffect;
                TriggerEffect       = m_property.triggerEffect;
                ElementRelationProperty = ElementRelationTable.GetProperty( m_property.element);
                Role                = Role.Character;
                ActionStateManager.SetAIStateManager( m_property.ai);
                collider.enabled = true;
                animation.enabled = true;
                NavMeshAgent.enabled=true;
                transform.localScale = new Vector3(m_property.scale, m_property.scale, m_property.scale);

                // This overload clears existing skills first, so repeated initialization replaces
                // them rather than adding to them.
                CreateSkill( m_status.SkillDatas);

                ResetMoveSpeed();

                // Joins the world's first sector; ResetDatas leaves that same sector for
                // characters that are still alive.
                World.Instance.GetFirstSector().Enter(gameObject);
            }
            else if (parameter is CharacterProperty)
            {
                m_property = parameter as CharacterProperty;
                // Card display uses cardScale rather than scale, and the agent is disabled so
                // navigation does not move the card.
                transform.localScale = new Vector3(m_property.cardScale, m_property.cardScale, m_property.cardScale);
                NavMeshAgent.enabled=false;
            }
        }
	}
	//! \~korean 월드스폰이 있을 시 사용되는 함수
	protected override void OnUse()
	{
		base.OnUse();

		// Observers from a previous use are dropped, and AI stays off until something enables it
		// again.
		ClearObserver();
		AIStateManager.enabled = false;
		SetActiveCircle( true);
	}

protected override void OnRestore()
	{
        // Battle state is cleared before the base restore, while Status and the HP bar are still
        // reachable.
        ResetDatas();
        base.OnRestore();
    }
	
	/// <summary>
	/// Friends are assigned in order to the two friend anchors, so at most two may be passed. Each
	/// one gets this character as its Owner and the friend AI.
	/// </summary>
	internal void MakeFriend( params Character[] friends)
	{
		for( int i = 0; i < friends.Length; ++i )
		{
			MRCharacter friend = friends[i];
			friend.Owner = this;
			friend.IdleTransform = m_friendsPos[i].transform;
			friend.ActionStateManager.SetAIStateManager( "ai_character_friend");
		}
	}

    internal void SetPosByIdle()
    {
        // Without an idle anchor, the position is left unchanged.
        if (null == IdleTransform)
            return;

        transform.localPosition = IdleTransform.position;
    }
}
