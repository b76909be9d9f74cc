using System.Collections.Generic;

using Shared.Helper;
using SharedEngine.Game;

/// <summary>
/// How a unit with one tag regards a unit with another tag. The matrix is read from the first
/// tag's side and need not be symmetric: a world boss attacks the player's units, while they only
/// fight the training dummies tagged "Monster". A tag pair that is not listed has Relation.None.
/// </summary>
public sealed class RelationMatrix : SingleTon<RelationMatrix>
{
    public sealed class RelationShip
    {
        public readonly string tag;
        public readonly string otherTag;
        public readonly Relation relation;

        public RelationShip(string tag, string otherTag, Relation relation)
        {
            this.tag = tag;
            this.otherTag = otherTag;
            this.relation = relation;
        }
    }

    private List<RelationShip> m_relationShips = new List<RelationShip>();

    private RelationMatrix()
    {
        // 플레이어 캐릭터와 카드몬
        Add("Character", "Character", Relation.Friend);
        Add("Character", "Cardmon", Relation.Friend);
        Add("Character", "Monster", Relation.Enemy);
        Add("Character", "PVPEnemy", Relation.Enemy);

        Add("Cardmon", "Character", Relation.Friend);
        Add("Cardmon", "Cardmon", Relation.Friend);
        Add("Cardmon", "Monster", Relation.Enemy);
        Add("Cardmon", "PVPEnemy", Relation.Enemy);

        // 몬스터 (월드보스의 허수아비 포함)
        Add("Monster", "Monster", Relation.Friend);
        Add("Monster", "WorldBoss", Relation.Friend);
        Add("Monster", "Character", Relation.Enemy);
        Add("Monster", "Cardmon", Relation.Enemy);
        Add("Monster", "PVPEnemy", Relation.Enemy);

        // 월드보스: 공격은 하지만 플레이어의 공격 대상은 아니다.
        Add("WorldBoss", "WorldBoss", Relation.Friend);
        Add("WorldBoss", "Monster", Relation.Friend);
        Add("WorldBoss", "Character", Relation.Enemy);
        Add("WorldBoss", "Cardmon", Relation.Enemy);

        // PVP 상대 팀
        Add("PVPEnemy", "PVPEnemy", Relation.Friend);
        Add("PVPEnemy", "Character", Relation.Enemy);
        Add("PVPEnemy", "Cardmon", Relation.Enemy);
        Add("PVPEnemy", "Monster", Relation.Enemy);
    }

    /// <summary>
    /// Never null: an unlisted pair gives a RelationShip with Relation.None.
    /// </summary>
    public RelationShip GetRelationShip(string tag, string otherTag)
    {
        RelationShip relationShip = m_relationShips.Find(rhs => rhs.tag == tag && rhs.otherTag == otherTag);
        if (null == relationShip)
        {
            relationShip = new RelationShip(tag, otherTag, Relation.None);
        }

        return relationShip;
    }

    public Relation GetRelation(string tag, string otherTag)
    {
        return GetRelationShip(tag, otherTag).relation;
    }

    /// <summary>
    /// Appends every tag that tag regards with the given relation, skipping tags already in the
    /// list. Neutral asks for both friends and enemies.
    /// </summary>
    public void GetTagsWithRelation(string tag, Relation relation, ref List<string> tags)
    {
        foreach (RelationShip relationShip in m_relationShips)
        {
            if (relationShip.tag != tag)
                continue;

            if (relation != (relation | relationShip.relation))
                continue;

            if (false == tags.Contains(relationShip.otherTag))
            {
                tags.Add(relationShip.otherTag);
            }
        }
    }

    private void Add(string tag, string otherTag, Relation relation)
    {
        m_relationShips.Add(new RelationShip(tag, otherTag, relation));
    }
}
