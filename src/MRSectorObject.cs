/*
 * Gives the sector object an owner: the MRCharacter component on the same GameObject, found in
 * PreAwake and returned by Owner. The other lifecycle hooks do nothing.
 */
using Shared.Data;
using SharedEngine.Game;
using UnityEngine;

public class MRSectorObject : SectorObject
{
    #region protected member
    protected MRCharacter m_owner;
    #endregion protected member

    #region public property
    public override MonoBehaviour Owner
    {
        get { return this.m_owner; }
    }
    #endregion public property

    #region MonoBehaviour Events
    protected override void PreAwake()
    {
        // Owner stays null if no MRCharacter is attached.
        m_owner = GetComponent<MRCharacter>();
    }

    protected override void PostAwake()
    {
    }

    protected override void PreStart()
    {
    }

    protected override void PostStart()
    {
    }
    #endregion MonoBehaviour Events
}
