/*
 * Wraps one character, the actor, with helpers that AI and skill code call. They find allies and
 * enemies, choose and steer toward targets, deal damage and healing, spawn triggers, move events,
 * effects, sounds, buffs and summoned monsters, and drive the actor's AI and action state
 * machines. SetOwner must run first: it stores the actor and caches its move controller cast to
 * MoveControllerNavMeshAgent, and nearly every member dereferences these. Every array search runs
 * the same pipeline: a range query, then removal of exclusions, an optional navmesh line-of-sight
 * filter, sorting, and a cap on the count. The actor's TargetCharacter is the main shared state,
 * written by the searches and read by the move, look, hit and buff helpers.
 */
using System;
using System.Collections.Generic;
using Shared;
using Shared.Helper;
using UnityEngine;
using SharedEngine;
using SharedEngine.Game;
using SharedEngine.Timer;
using SharedEngine.Command;

public class ActorScript
{
    /// <summary>
    /// The character this script acts for, set only by SetOwner; until then almost every member
    /// throws on it.
    /// </summary>
    private MRCharacter m_actor;
    /// <summary>
    /// The actor's move controller, cast once in SetOwner. It is null when the controller is
    /// another type, and members that use it then throw, while members that go through
    /// Actor.MoveController still work.
    /// </summary>
    protected MoveControllerNavMeshAgent m_moveController;
    protected string[] m_animationNames;

    /// <summary>
    /// Effects started by the PlayEffect overloads, kept so StopEffect can stop them all at once;
    /// the PlayEffectOnce overloads do not add to it.
    /// </summary>
    protected List<Effect> m_effectList = new List<Effect>();

    /// <summary>
    /// Searches around an arbitrary origin instead of the actor. The range query and the
    /// line-of-sight rays start at origin, but sorting still measures from the actor's own
    /// position.
    /// </summary>
    public MRCharacter[] FindEnemies(float range, TargetSort sort, Vector3 origin, bool IsRayCast, int maxCnt = -1, params MRCharacter[] exclusions)
    {
        List<MRCharacter> findEnemies = MRUtil.FindEnemiesInRange(m_actor.tag, origin, range);
        if (findEnemies.Count > 0)
        {
            // Remove drops only the first matching entry per exclusion. An exclusion that is not
            // in the list is ignored.
            if (null != exclusions && 0 < exclusions.Length)
            {
                foreach (MRCharacter exclusion in exclusions)
                {
                    findEnemies.Remove(exclusion);
                }
            }

            if (IsRayCast)
            {
                NavMeshHit hit;
                // NavMesh.Raycast returns true when the navmesh path from the origin is blocked
                // before reaching the candidate, so those candidates are removed. Area mask 1 lets
                // the ray cross only the first navmesh area.
                findEnemies.RemoveAll((MRCharacter rhs) =>
                    {
                        return UnityEngine.NavMesh.Raycast(origin,
                            rhs.transform.position,
                           out hit, 1);
                    }
                );
            }

            MRUtil.Sort(findEnemies, sort, m_actor.transform.position);

            // A cap of -1 or any other negative value keeps every result, while 0 empties the
            // list. Example: 5 found with maxCnt 2 gives RemoveRange(2, 3), leaving the first two
            // in sorted order.
            if (-1 != maxCnt && 0 <= maxCnt && findEnemies.Count > maxCnt)
            {
                findEnemies.RemoveRange(maxCnt, findEnemies.Count - maxCnt);
            }

        }

        return findEnemies.ToArray();
    }

    /// <summary>
    /// Same range and line-of-sight filtering as FindEnemies, measured from the actor. It first
    /// drops every candidate of type Character, takes no exclusions, and does not sort, so the cap
    /// keeps the first entries in lookup order.
    /// </summary>
    public MRCharacter[] FindEnemiesExceptCharacter(float range, bool IsRayCast, int maxCnt = -1)
    {
        List<MRCharacter> findEnemies = MRUtil.FindEnemiesInRange(m_actor.tag, m_actor.transform.position, range);
        findEnemies.RemoveAll((MRCharacter rhs) =>
        {
            return rhs is Character;
        });
        if (findEnemies.Count >  0)
        {
            if (IsRayCast)
            {
                NavMeshHit hit;
                findEnemies.RemoveAll((MRCharacter rhs) =>
                {
                    return UnityEngine.NavMesh.Raycast(m_actor.transform.position,
                        rhs.transform.position,
                       out hit, 1);
                }
                );
            }


            if (-1 != maxCnt && 0 <= maxCnt && findEnemies.Count > maxCnt)
            {
                findEnemies.RemoveRange(maxCnt, findEnemies.Count - maxCnt);
            }

        }

        return findEnemies.ToArray();
    }

    /// <summary>
    /// Main enemy search centred on the actor. The single-result, random and target-setting helpers
    /// below all go through this overload.
    /// </summary>
    public MRCharacter[] FindEnemies(float range, TargetSort sort = TargetSort.Invalid, bool IsRayCast = false, int maxCnt = -1, params MRCharacter[] exclusions)
    {
        List<MRCharacter> findEnemies = MRUtil.FindEnemiesInRange(m_actor.tag, m_actor.transform.position, range);
        if (findEnemies.Count > 0)
        {
            if (null != exclusions && 0 < exclusions.Length)
            {
                foreach (MRCharacter exclusion in exclusions)
                {
                    findEnemies.Remove(exclusion);
                }
            }

            if (IsRayCast)
            {
                NavMeshHit hit;
                findEnemies.RemoveAll((MRCharacter rhs) =>
                    {
                        return UnityEngine.NavMesh.Raycast(m_actor.transform.position,
                            rhs.transform.position,
                           out hit, 1);
                    }
                );
            }


            MRUtil.Sort(findEnemies, sort, m_actor.transform.position);

            if (-1 != maxCnt && 0 <= maxCnt && findEnemies.Count > maxCnt)
            {
                findEnemies.RemoveRange(maxCnt, findEnemies.Count - maxCnt);
            }

        }

        return findEnemies.ToArray();
    }

    /// <summary>
    /// Returns the first enemy after sorting by sort, so the sort decides which one wins, or null
    /// when none is left after filtering.
    /// </summary>
    public MRCharacter FindEnemy(float range, TargetSort sort, bool isRayCast, params MRCharacter[] exclusions)
    {
        MRCharacter[] findEnemies = FindEnemies(range, sort, isRayCast, -1, exclusions);
        if (0 == findEnemies.Length)
        {
            return null;
        }

        return findEnemies[0];
    }


    /// <summary>
    /// Picks uniformly from all filtered enemies. Random.Range with int bounds excludes the upper
    /// bound, so the index runs from 0 to Length - 1. Example: 3 enemies give index 0, 1 or 2.
    /// </summary>
    public MRCharacter FindRandomEnemy(float range, bool isRayCast = false, MRCharacter[] exclusions = null)
    {
        MRCharacter[] findEnemies = FindEnemies(range, TargetSort.Invalid, isRayCast, -1, exclusions);
        if (0 == findEnemies.Length)
        {
            return null;
        }

        if (1 == findEnemies.Length)
        {
            return findEnemies[0];
        }

        int index = UnityEngine.Random.Range(0, findEnemies.Length);

        return findEnemies[index];
    }

    /// <summary>
    /// Like the overload above, but the range query and line-of-sight rays start at origin.
    /// </summary>
    public MRCharacter FindRandomEnemy(float range, Vector3 origin, bool isRayCast, params MRCharacter[] exclusions)
    {
        MRCharacter[] findEnemies = FindEnemies(range, TargetSort.Invalid, origin, isRayCast, -1, exclusions);
        if (0 == findEnemies.Length)
        {
            return null;
        }

        if (1 == findEnemies.Length)
        {
            return findEnemies[0];
        }

        int index = UnityEngine.Random.Range(0, findEnemies.Length);

        return findEnemies[index];
    }

    /// <summary>
    /// Friend counterpart of the origin-based FindEnemies. It uses the same filtering and the same
    /// cap, and it also sorts from the actor's position.
    /// </summary>
    public MRCharacter[] FindFriends(float range, TargetSort sort, Vector3 origin, bool IsRayCast, int maxCnt = -1, MRCharacter[] exclusions = null)
    {
        List<MRCharacter> findFriends = MRUtil.FindFriendsInRange(m_actor.tag, origin, range);
        if (findFriends.Count > 0)
        {
            if (null != exclusions && 0 < exclusions.Length)
            {
                foreach (MRCharacter exclusion in exclusions)
                {
                    findFriends.Remove(exclusion);
                }
            }

            if (IsRayCast)
            {
                NavMeshHit hit;
                findFriends.RemoveAll((MRCharacter rhs) =>
                    {
                        return UnityEngine.NavMesh.Raycast(origin,
                            rhs.transform.position,
                           out hit, 1);
                    }
                );
            }

            MRUtil.Sort(findFriends, sort, m_actor.transform.position);

            if (-1 != maxCnt && 0 <= maxCnt && findFriends.Count > maxCnt)
            {
                findFriends.RemoveRange(maxCnt, findFriends.Count - maxCnt);
            }

        }

        return findFriends.ToArray();
    }
    /// <summary>
    /// Friend search centred on the actor. It is the base of FindFriend, FindRandomFriend and the
    /// friend scans in SetFriendsEmptyTarget and FindAttackerOfFriends.
    /// </summary>
    public MRCharacter[] FindFriends(float range, TargetSort sort = TargetSort.Invalid, bool IsRayCast = false, int maxCnt = -1, params MRCharacter[] exclusions)
    {
        List<MRCharacter> findFriends = MRUtil.FindFriendsInRange(m_actor.tag, m_actor.transform.position, range);
        if (findFriends.Count > 0)
        {
            if (null != exclusions && 0 < exclusions.Length)
            {
                foreach (MRCharacter exclusion in exclusions)
                {
                    findFriends.Remove(exclusion);
                }
            }

            if (IsRayCast)
            {
                NavMeshHit hit;
                findFriends.RemoveAll((MRCharacter rhs) =>
                    {
                        return UnityEngine.NavMesh.Raycast(m_actor.transform.position,
                            rhs.transform.position,
                           out hit, 1);
                    }
                );
            }


            MRUtil.Sort(findFriends, sort, m_actor.transform.position);

            if (-1 != maxCnt && 0 <= maxCnt && findFriends.Count > maxCnt)
            {
                findFriends.RemoveRange(maxCnt, findFriends.Count - maxCnt);
            }

        }

        return findFriends.ToArray();
    }

    /// <summary>
    /// First friend after sorting, or null when none is found.
    /// </summary>
    public MRCharacter FindFriend(float range, TargetSort sort, bool isRayCast, params MRCharacter[] exclusions)
    {
        MRCharacter[] findFriends = FindFriends(range, sort, isRayCast, -1, exclusions);
        if (0 == findFriends.Length)
        {
            return null;
        }

        return findFriends[0];
    }

    /// <summary>
    /// Uniform random pick among friends around the actor, or null when there are none.
    /// </summary>
    public MRCharacter FindRandomFriend(float range, bool isRayCast, MRCharacter[] exclusions = null)
    {
        MRCharacter[] findFriends = FindFriends(range, TargetSort.Invalid, isRayCast, -1, exclusions);
        if (0 == findFriends.Length)
        {
            return null;
        }

        if (1 == findFriends.Length)
        {
            return findFriends[0];
        }

        int index = UnityEngine.Random.Range(0, findFriends.Length);

        return findFriends[index];
    }

    /// <summary>
    /// Random friend around origin, with no exclusions and no cap.
    /// </summary>
    public MRCharacter FindRandomFriend(float range, Vector3 origin,bool isRayCast)
    {
        MRCharacter[] findFriends = FindFriends(range, TargetSort.Invalid, origin, isRayCast);
        if (0 == findFriends.Length)
        {
            return null;
        }

        if (1 == findFriends.Length)
        {
            return findFriends[0];
        }

        int index = UnityEngine.Random.Range(0, findFriends.Length);

        return findFriends[index];
    }

    /// <summary>
    /// When no enemy is found, the current TargetCharacter is left unchanged rather than cleared.
    /// </summary>
    public void SearchEnemySetTarget(float range, TargetSort sort, bool isRayCast = false, params MRCharacter[] exclusions)
    {
        MRCharacter target = FindEnemy(range, sort, isRayCast, exclusions);
        if (null == target )
        {
            return;
        }

        m_actor.TargetCharacter = target;
    }

    /// <summary>
    /// Uses the actor's sight stat as the search range, with the line-of-sight filter on by
    /// default.
    /// </summary>
    public void SearchEnemySetTargetInSight(TargetSort sort, bool isRayCast = true)
    {
        SearchEnemySetTarget(m_actor.Status.Sight, sort, isRayCast);
    }

    /// <summary>
    /// Uses the actor's attack range stat as the search range.
    /// </summary>
    public void SearchEnemySetTargetInAtkRange(TargetSort sort, bool isRayCast)
    {
        SearchEnemySetTarget(m_actor.Status.AtkRange, sort, isRayCast);
    }

    /// <summary>
    /// Does nothing outside dungeon play. Waypoints are tried in list order, and the first one with
    /// any enemy within 20 units supplies the target. Among those enemies, the one closest to the
    /// actor wins, because sorting measures from the actor and not from the waypoint.
    /// </summary>
    public void SearchEnemySetTargetAtWayPoint()
    {
        if (PlayMode.Dungeon != PlayData.PlayMode)
        {
            return;
        }

        foreach (Vector3 wayPoint in PlayData.WayPoints)
        {
            MRCharacter[] characters = FindEnemies(20.0f, TargetSort.Distance, wayPoint, false);
            if (0 <characters.Length)
            {
                m_actor.TargetCharacter = characters[0];
                return;
            }
        }
    }

    /// <summary>
    /// Searches only when there is no target, using a distance sort with the line-of-sight filter.
    /// It returns whether a target exists afterwards, so an existing target is kept even if it is
    /// out of range.
    /// </summary>
    public bool EnsureActorTarget(float range, params MRCharacter[] exclusions)
    {
        if(false == IsExistTarget())
        {
            SearchEnemySetTarget(range, TargetSort.Distance, true, exclusions);   
        }

        return IsExistTarget();
    }

    /// <summary>
    /// Gives idle friends within 10 units, excluding the actor itself, an enemy near the actor's
    /// target. The enemy search runs within 15 units of that target. Friends that already have a
    /// target are left alone.
    /// </summary>
    public void SetFriendsEmptyTarget()
    {
        if(null == Actor.TargetCharacter)
        {
            return;
        }

        MRCharacter[] friends = FindFriends(10.0f, TargetSort.Invalid, false, -1, new MRCharacter[1] { Actor } );
        if(0 == friends.Length)
        {
            return;
        }

        MRCharacter[] enemies = FindEnemies(15.0f, TargetSort.Distance, Actor.TargetCharacter.transform.position, false);
        if (0 == enemies.Length)
        {
            return;
        }

        foreach (MRCharacter friend in friends)
        {
            if (null != friend.TargetCharacter)
            {
                continue;
            }

            // With exactly one enemy nearby, the friend gets the actor's own target. With more,
            // each friend draws its own random enemy, so several friends may pick the same one.
            if (1 == enemies.Length)
            {
                friend.TargetCharacter = Actor.TargetCharacter; //단일몹을 가리킨다
            }
            else
            {
                int index = UnityEngine.Random.Range(0, enemies.Length);
                friend.TargetCharacter = enemies[index];
            }
        }
    }
   
    /// <summary>
    /// Redirects one attacker of a friend to target the actor. The attacker's current AI state
    /// keeps running.
    /// </summary>
    public void Provoke(float range)
    {
        MRCharacter attackerOfFriends = FindAttackerOfFriends(range);
        if (null == attackerOfFriends)
        {
            return;
        }

        attackerOfFriends.TargetCharacter = Actor;
    }

    /// <summary>
    /// Like Provoke, but it also resets the attacker's AI state so the new target takes effect from
    /// a fresh state.
    /// </summary>
    public void ProvokeAll(float range)
    {
        MRCharacter attackerOfFriends = FindAttackerOfFriends(range);
        if (null == attackerOfFriends)
        {
            return;
        }

        attackerOfFriends.TargetCharacter = Actor;
        attackerOfFriends.AIStateManager.ResetState();
    }


    /// <summary>
    /// Friends are unsorted. The first one, in lookup order, whose battle type is not Invalid and
    /// which has attackers supplies a random attacker. Friends without a battle type (Invalid, as
    /// every monster has) are never considered.
    /// </summary>
    public MRCharacter FindAttackerOfFriends(float range)
    {
        // The actor is excluded so its own attackers are never picked.
        MRCharacter[] friends = FindFriends(range, TargetSort.Invalid, false, -1, new MRCharacter[] { Actor});
        foreach (MRCharacter friend in friends)
        {
            if (MR.BattleType.Invalid == friend.BattleType )
            {
                continue;
            }

            if (0 == friend.Attackers.Length)
            {
                continue;
            }

            int index = UnityEngine.Random.Range(0, friend.Attackers.Length);
            return friend.Attackers[index];
        }

        return null;
    }
    
    /// <summary>
    /// Same result as IsMoveTargetPos; both read the cached controller's flag.
    /// </summary>
    public bool IsMoveToTargetPos()
    {
        return m_moveController.IsMoveToTargetPosiiton;
    }

    public bool IsTargetInAttackRange()
    {
        return m_actor.IsTargetInAttackRange();
    }

    public bool IsTargetInSight()
    {
        return m_actor.IsTargetInSight();
    }

    public bool IsTargetInRange(float range)
    {
        return m_actor.IsTargetInRange(range);
    }

    /// <summary>
    /// Needs a non-null TargetCharacter and an index within its AroundPos array. Sector.Raycast
    /// runs from the target's position toward the chosen surrounding point, and the returned point
    /// is compared with the target's position to choose the destination.
    /// </summary>
    public void GoToTargetCharacter(int index)
    {
        GameObject targetAround = m_actor.TargetCharacter.AroundPos[index];
        Vector3 pos = PlayData.Sector.Raycast(m_actor.TargetCharacter.transform.position,targetAround.transform.position);
        if (m_actor.TargetCharacter.transform.position == pos)
        {
            m_moveController.TargetPosition = pos;
        }
        else
        {
            m_moveController.TargetPosition = m_actor.TargetCharacter.transform.position;
        }
    }

    /// <summary>
    /// Goes through Actor.MoveController rather than the cached field, so it does not need a
    /// MoveControllerNavMeshAgent.
    /// </summary>
    public void GoToPosition(Vector3 position)
    {
        m_actor.MoveController.TargetPosition = position;
    }

    /// <summary>
    /// A null object is ignored, but an object without an MRCharacter component makes GetComponent
    /// return null and the assignment throws.
    /// </summary>
    public void GoToPosition(GameObject targetObject, Vector3 position)
    {
        if (null == targetObject)
        {
            return;
        }

        MRCharacter target = targetObject.GetComponent<MRCharacter>();

        target.MoveController.TargetPosition  = position;
    }

    /// <summary>
    /// Has no effect on a dead actor or when play is not running, so AI cannot be re-enabled after
    /// death from here.
    /// </summary>
    public void EnableAI()
    {
        if (m_actor.IsDead)
        {
            return;
        }

        if (false == PlayData.IsPlaying)
        {
            return;
        }

        m_actor.AIStateManager.enabled = true;
    }

    /// <summary>
    /// Same guards as EnableAI: dead actors and stopped play are left as they are.
    /// </summary>
    public void DisableAI()
    {
        if (m_actor.IsDead)
        {
            return;
        }

        if (false == PlayData.IsPlaying)
        {
            return;
        }

        m_actor.AIStateManager.enabled = false;
    }

    /// <summary>
    /// Null objects, stopped play and dead targets are skipped. The play check comes before
    /// GetComponent, and the target must carry an MRCharacter.
    /// </summary>
    public void EnableTargetAI(GameObject targetObject)
    {
        if (null == targetObject)
        {
            return;
        }

        if (false == PlayData.IsPlaying)
        {
            return;
        }

        MRCharacter target = targetObject.GetComponent<MRCharacter>();
        if (target.IsDead)
        {
            return;
        }

        target.AIStateManager.enabled = true;
    }

    /// <summary>
    /// Mirror of EnableTargetAI with the same guard order.
    /// </summary>
    public void DisableTargetAI(GameObject targetObject)
    {
        if (null == targetObject)
        {
            return;
        }

        if (false == PlayData.IsPlaying)
        {
            return;
        }

        MRCharacter target = targetObject.GetComponent<MRCharacter>();
        if (target.IsDead)
        {
            return;
        }

        target.AIStateManager.enabled = false;
    }

    /// <summary>
    /// True whenever TargetCharacter is set, whether the target is alive or dead. Use IsDeadTarget
    /// to check that.
    /// </summary>
    public bool IsExistTarget()
    {
        if(false == (null == m_actor.TargetCharacter))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Duplicate of IsMoveToTargetPos.
    /// </summary>
    public bool IsMoveTargetPos()
    {
        return m_moveController.IsMoveToTargetPosiiton;
    }

    public void ResetTarget()
    {
        m_actor.TargetCharacter = null;

    }

    /// <summary>
    /// Zeroes the vertical part so the actor only turns around the Y axis. The turn is handed to
    /// the move controller as a target rotation instead of being applied at once.
    /// </summary>
    public void LookAtTarget()
    {
        if (null == m_actor.TargetCharacter)
        {
            return;
        }
        Vector3 v = m_actor.TargetCharacter.transform.position - m_actor.transform.transform.position;
        v.y = 0;
        m_actor.MoveController.SetTargetRotation(v);
    }

    /// <summary>
    /// Stops any rotation in progress first, so the move controller does not keep turning the actor
    /// after forward is set. A target at the same horizontal spot gives a zero direction, and
    /// forward is then left as it is. target must not be null.
    /// </summary>
    public void LookAtTargetAtOnce(MRCharacter target)
    {
        Actor.MoveController.StopRotation();

        Vector3 direction = target.transform.position - m_actor.transform.transform.position;
        direction.y = 0;

        if (Vector3.zero == direction)
        {
            return;
        }

        m_actor.transform.forward = direction;
    }

    /// <summary>
    /// Unlike the parameterless LookAtTarget, the height difference is not removed, so the
    /// requested rotation can tilt toward a target above or below.
    /// </summary>
    public void LookAtTarget(MRCharacter target)
    {
        if(null == target)
        {
            return;
        }
        m_actor.MoveController.SetTargetRotation(target.transform.position - m_actor.transform.transform.position);
    }


    /// <summary>
    /// Treats a missing target as dead, so callers can use this single check before searching
    /// again.
    /// </summary>
    public bool IsDeadTarget()
    {
        return (null == m_actor.TargetCharacter || m_actor.TargetCharacter.IsDead);
    }


     /// <summary>
     /// Scales the damage already in hitInfo by ratio percent, rounds down and keeps at least 1.
     /// Example: 57 at ratio 150 gives 85.5, stored as 85; 3 at ratio 10 gives 0.3, raised to 1.
     /// Even a ratio of 0 deals 1.
     /// </summary>
     public void HitSelf(HitInfo hitInfo, int ratio, bool isNotify = true)
    {
        hitInfo.damage = Mathf.Max(1, Mathf.FloorToInt(hitInfo.damage * ratio / 100.0f));
        m_actor.Hit(hitInfo, isNotify);
    }

    /// <summary>
    /// Builds the hit from the actor's own stats, tags it with reason and scales it as in HitSelf.
    /// Any exception, including a null target, is caught and logged, and Debug.Break pauses the
    /// editor instead of letting the error propagate.
    /// </summary>
    public void HitTarget(MRCharacter target, int ratio, HitReason reason = HitReason.Skill, bool isNotify = true)
    {
        try
        {
            HitInfo hitInfo = m_actor.GetHitInfo();
            hitInfo.hitReason = reason;

            hitInfo.damage = Mathf.Max(1, Mathf.FloorToInt(hitInfo.damage * ratio / 100.0f));

            target.Hit(hitInfo, isNotify);     
        }
        catch (Exception e)
        {
            Debug.Log("exception : " + e.Message);
            Debug.Log("HitTarget Error : " + Actor.name);
            Debug.Break();
        }
    }

    /// <summary>
    /// Starts from a hit with no rolled critical and forces it critical before scaling, so the
    /// ratio applies to whatever damage ForceCritical leaves. The catch logs only the actor name,
    /// not the exception.
    /// </summary>
    public void HitTargetCritical(MRCharacter target, int ratio, HitReason reason = HitReason.Skill, bool isNotify = true)
    {
        try
        {
            HitInfo hitinfo = m_actor.GetHitInfoNoCritical();
            hitinfo.hitReason = reason;
            hitinfo.ForceCritical();

            hitinfo.damage = Mathf.Max(1, Mathf.FloorToInt(hitinfo.damage * ratio / 100.0f));

            target.Hit(hitinfo, isNotify);
        }
        catch
        {
            Debug.Log("HitTarget Error : " + Actor.name);
            Debug.Break();
        }

    }

    /// <summary>
    /// Returns quietly for a null object. A missing MRCharacter component reaches HitTarget as null
    /// and ends in its catch block.
    /// </summary>
    public void HitTarget(GameObject targetObject, int ratio, HitReason reason = HitReason.Skill, bool isNotify = true)
    {
        if (null == targetObject)
        {
            return;
        }

        MRCharacter target = targetObject.GetComponent<MRCharacter>();       
        HitTarget(target, ratio, reason, isNotify);
    }

    /// <summary>
    /// The heal amount comes from the actor's own GetHealInfo for the given type and ratio.
    /// </summary>
    public void HealSelf(HealType healType, int ratio)
    {
        HealInfo healInfo = m_actor.GetHealInfo(healType, ratio);
        m_actor.Heal(healInfo);
    }

    /// <summary>
    /// Applies a heal prepared elsewhere as it is, without any scaling here.
    /// </summary>
    public void HealTarget(MRCharacter target, HealInfo healInfo)
    {
        target.Heal(healInfo);
    }

    /// <summary>
    /// The heal is computed from the actor's stats but applied to target.
    /// </summary>
    public void HealTarget(MRCharacter target, HealType healType, int ratio)
    {
        target.Heal(m_actor.GetHealInfo(healType, ratio));
    }

    /// <summary>
    /// A null object is skipped. The target must carry an MRCharacter component, or Heal throws.
    /// </summary>
    public void HealTarget(GameObject targetObject, HealType healType, int ratio)
    {
        if (null == targetObject)
        {
            return;
        }

        MRCharacter target = targetObject.GetComponent<MRCharacter>();
        target.Heal(m_actor.GetHealInfo(healType, ratio));
    }


    /// <summary>
    /// The trigger is retrieved by name from the asset manager's TargetTrigger store, with the
    /// owner and target passed as their GameObjects.
    /// </summary>
    public void CreateTargetTrigger(string name, MRCharacter owner, MRCharacter target, params int[] parameters)
    {
        AssetManager.TargetTrigger.Retrieve(name, owner.gameObject, target.gameObject, parameters);
    }

    public  void CreateTargetTrigger(string name, MRCharacter owner, MRCharacter target , Vector3 startPos , params int[] parameters)
    {
        AssetManager.TargetTrigger.Retrieve(name, owner.gameObject, target.gameObject, parameters, startPos);
    }

    /// <summary>
    /// Uses the actor as owner and takes the target as a raw GameObject.
    /// </summary>
    public void CreateTargetTrigger(string name, GameObject target, Vector3 startPos , params int[] parameters)
    {
        AssetManager.TargetTrigger.Retrieve(name , m_actor.gameObject , target, parameters , startPos);
    }


    /// <summary>
    /// Returns the generated trigger, unlike the positioned overload below, which discards its
    /// result.
    /// </summary>
    public Trigger CreateTrigger(string triggerName, params int[] parameters)
    {
        return TriggerGenerator.Generate(triggerName, m_actor.gameObject, parameters);

    }
    public void CreateTrigger(string triggerName, Vector3 position, params int[] parameters)
    {
        TriggerGenerator.Generate(triggerName, m_actor.gameObject, position, parameters);
    }

    /// <summary>
    /// Spawned at the actor's current position. The as-cast returns null when the retrieved object
    /// is not a TimeTrigger.
    /// </summary>
    public TimeTrigger CreateTimeTrigger(string name, params int[] parameters)
    {        
        TimeTrigger timeTrigger = AssetManager.TimeTrigger.Retrieve(name, m_actor.gameObject, m_actor.transform.position, parameters) as TimeTrigger;
        return timeTrigger;
    }

    public TimeTrigger CreateTimeTrigger(string name, Vector3 position , params int[] parameters)
    {
        TimeTrigger timeTrigger = AssetManager.TimeTrigger.Retrieve(name, m_actor.gameObject, position, parameters) as TimeTrigger;
        return timeTrigger;
    }

    /// <summary>
    /// A new MoveEvent is created on every call and replaces whatever event the actor's
    /// TargetMoveController held. The linear curve runs from 0 to 1, so the distance is covered at
    /// a constant rate over lifeTime, and the actor's facing is left alone.
    /// </summary>
    public void CreateMoveEvent(Vector3 direction, float distance, float lifeTime)
    {
        MoveEvent moveEvent = ScriptableObject.CreateInstance<MoveEvent>();
        moveEvent.isAutoDestroy = true;
        moveEvent.lifeTime = lifeTime;
        moveEvent.moveCurve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f);
        moveEvent.isRotateDirection = false;
        moveEvent.direction = direction;
        moveEvent.distance = distance;

        m_actor.TargetMoveController.MoveEvent = moveEvent;
    }

    /// <summary>
    /// Same straight-line move applied to another character, with an extra weight value. A missing
    /// MRCharacter component is skipped, but a null targetObject throws on GetComponent.
    /// </summary>
    public void CreateMoveEvent(GameObject targetObject, Vector3 direction, float distance, float lifeTime , float weight = 0.0f)
    {
        MRCharacter target = targetObject.GetComponent<MRCharacter>();
        if(null == target)
        {
            return;
        }
        MoveEvent moveEvent = ScriptableObject.CreateInstance<MoveEvent>();
        moveEvent.isAutoDestroy = true;
        moveEvent.lifeTime = lifeTime;
        moveEvent.moveCurve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f);
        moveEvent.isRotateDirection = false;
        moveEvent.direction = direction;
        moveEvent.distance = distance;
        moveEvent.weight = weight;

        target.TargetMoveController.MoveEvent = moveEvent;
    }

    /// <summary>
    /// Moves the actor toward its current TargetCharacter, which must be non-null, and turns it to
    /// face the direction of travel. No direction or distance is set, because the event is aimed at
    /// a target object.
    /// </summary>
    public void CreateMoveEventToTarget(float lifeTime , float weight = 0.0f)
    {
        MoveEvent moveEvent = ScriptableObject.CreateInstance<MoveEvent>();
        moveEvent.isAutoDestroy = true;
        moveEvent.lifeTime = lifeTime;
        moveEvent.moveCurve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f);
        moveEvent.isRotateDirection = true;
        moveEvent.target = m_actor.TargetCharacter.gameObject;
        moveEvent.weight = weight;

        m_actor.TargetMoveController.MoveEvent = moveEvent;
    }

    /// <summary>
    /// Like the overload above, but the destination character is passed in and no weight is set.
    /// </summary>
    public void CreateMoveEventToTarget(MRCharacter character, float lifeTime)
    {
        MoveEvent moveEvent = ScriptableObject.CreateInstance<MoveEvent>();
        moveEvent.isAutoDestroy = true;
        moveEvent.lifeTime = lifeTime;
        moveEvent.moveCurve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f);
        moveEvent.isRotateDirection = true;
        moveEvent.target = character.gameObject;

        m_actor.TargetMoveController.MoveEvent = moveEvent;
    }

    /// <summary>
    /// An empty name is ignored. The started effect is recorded so StopEffect can stop it later.
    /// </summary>
    public void PlayEffect(string effectName)
    {
        if (0 == effectName.Length)
        {
            return;
        }

        Effect effect = EffectPlayer.Play(effectName,m_actor.transform);
        m_effectList.Add(effect);

    }

    /// <summary>
    /// Attaches the effect to another object's transform and still records it for StopEffect.
    /// Unlike the other overloads, this one has no empty-name check.
    /// </summary>
    public void PlayEffect(GameObject target , string effectName)
    {
        Effect effect = EffectPlayer.Play(effectName, target.transform);
        m_effectList.Add(effect);
    }

    /// <summary>
    /// Returns the effect to the caller instead of recording it, so StopEffect will not stop it.
    /// </summary>
    public Effect PlayEffectOnce(string effectName)
    {
        if (0 == effectName.Length)
        {
            return null;
        }
        return EffectPlayer.Play(effectName, m_actor.transform);
    }

    public Effect PlayEffectOnce(GameObject target , string effectName)
    {
        if (0 == effectName.Length)
        {
            return null;
        }
        return EffectPlayer.Play(effectName, target.transform);
    }

    /// <summary>
    /// Plays at a fixed world position instead of following a transform, and the effect is not
    /// recorded.
    /// </summary>
    public Effect PlayEffectOnce(UnityEngine.Vector3 position , string effectName)
    {
        if (0 == effectName.Length)
        {
            return null;
        }

        return EffectPlayer.Play(effectName, position);
    }

    /// <summary>
    /// Null or empty names are skipped before reaching the shared SoundPlayer.
    /// </summary>
    public void PlaySound(string sfxName)
    {
        if (null == sfxName ||
            0 == sfxName.Length)
        {
            return;
        }

        SoundPlayer.Instance.Play(sfxName);
    }

    /// <summary>
    /// Only actors of type Cardmon play these sounds. ratio is a percent chance: Random.Range(0,
    /// 100) yields 0 to 99, so ratio 30 passes for 30 of the 100 values, 100 or more always passes,
    /// and 0 or less never does.
    /// </summary>
    public void PlaySound(int ratio , params string[] soundNames)
    {
        if (false == (Actor is Cardmon))
        {
            return;
        }

        if (null == soundNames)
        {
            return;
        }

        if (0 == soundNames.Length)
        {
            return;
        }

        int probability = UnityEngine.Random.Range(0, 100);
        if ( probability < ratio)
        {
            // A single non-empty name is played directly. A single empty name falls through to the
            // random pick, which then finds it empty and plays nothing.
            if (1 == soundNames.Length && !string.IsNullOrEmpty(soundNames[0]))
            {
                PlaySound(soundNames[0]);
                return;
            }

            int index = UnityEngine.Random.Range(0, soundNames.Length);
            string soundName = soundNames[index];
            if (!string.IsNullOrEmpty(soundName))
            {
                PlaySound(soundName);     
            }

        }
    }

    /// <summary>
    /// Stops every recorded effect, then empties the list so the same effects are not stopped
    /// again.
    /// </summary>
    public void StopEffect()
    {
        m_effectList.ForEach((Effect rhs) =>
            {
                rhs.Stop();
            }
        );

        m_effectList.Clear();
    }

    /// <summary>
    /// Copies the actor's pending move command into the controller's direction, writing only when
    /// the two differ.
    /// </summary>
    public void ApplyMoveCommand()
    {
        if (m_actor.MoveCommand != m_moveController.Direction)
        {
			m_moveController.Direction = m_actor.MoveCommand;
        }
       
    }

    /// <summary>
    /// Unity's Vector3 equality is approximate, so a command within about 1e-5 of zero counts as no
    /// command.
    /// </summary>
    public bool IsExistMoveCommand()
    {
        if (false == (m_actor.MoveCommand == Vector3.zero))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Stops direction-driven movement; a target position set on the controller is not touched
    /// here.
    /// </summary>
    public void StopMove()
    {
        m_moveController.Direction = Vector3.zero;
    }

    /// <summary>
    /// Unlike StopMove, this writes the controller's TargetPosition (setting it to Vector3.down)
    /// rather than its Direction.
    /// </summary>
    public void StopMoveAuto()
    {
        m_moveController.TargetPosition = Vector3.down;
    }

    public Vector3 GetValidPos(Vector3 origin , Vector3 targetPos)
    {
       return PlayData.Sector.GetValidPos(origin, targetPos);
    }

    #region 프로퍼티    

    /// <summary>
    /// Read from the currently selected stage, not from the actor.
    /// </summary>
    public MR.Difficulty Difficulty {
        get { return PlayData.SelectedStage.Property.difficulty; }
    }

    public MRCharacter Actor
    {
        get { return m_actor; }
    }

    public MRCharacter CurrentTarget
    {
        get { return m_actor.TargetCharacter; }
    }

    public string BoneBase
    {
        get { return m_actor.BoneBase.BoneBaseName; }
    }

    public float AttackSpeed
    {
        get { return m_actor.Status.AtkSpeed ; }
    }

    public Skill CastingSkill
    {
        get { return m_actor.CastingSkill; }
        set { m_actor.CastingSkill = value; }
    }

    public string Kind
    {
        get { return m_actor.Kind; }
    }

    public string Weapon
    {
        get { return m_actor.Weapon; }
    }

    public Skill ReserveSkill
    {
        get { return m_actor.ReserveSkill; }
    }

    #endregion

    /// <summary>
    /// The object must carry an MRCharacter component; all three overloads end in the MRCharacter
    /// version.
    /// </summary>
    public void SetOwner(GameObject characterObject)
    {
        MRCharacter character = characterObject.GetComponent<MRCharacter>();
        SetOwner(character);
    }

    /// <summary>
    /// The as-cast yields null for a BaseCharacter that is not an MRCharacter, and the final
    /// overload then throws on character.MoveController.
    /// </summary>
    public void SetOwner(BaseCharacter character)
    {
        SetOwner(character as MRCharacter);
    }

    /// <summary>
    /// Must be called before any other member. The cast leaves m_moveController null when the
    /// controller is not a MoveControllerNavMeshAgent.
    /// </summary>
    public void SetOwner(MRCharacter character)
    {
        m_actor = character;

        m_moveController = character.MoveController as MoveControllerNavMeshAgent;
    }

    /// <summary>
    /// Name of the actor's current action state.
    /// </summary>
    public string Action
    {
        get { return m_actor.ActionStateManager.CurrentState.name; }
    }

    public string AI
    {
        get { return m_actor.AIStateManager.CurrentState.name; }
    }

    /// <summary>
    /// Returns whatever SetTransition reports, so callers can tell whether the AI state change was
    /// taken.
    /// </summary>
    protected bool SetAI(string transition)
    {
       return m_actor.AIStateManager.SetTransition(transition);
    }

    protected void ResumeAI()
    {
        m_actor.AIStateManager.Current.Resume();
    }

    /// <summary>
    /// Requests an action transition on the actor and passes its result back.
    /// </summary>
    protected bool SetAction(string transition)
    {
        return m_actor.ActionStateManager.SetTransition(transition);
    }

    /// <summary>
    /// Unlike SetAction, the transition result is ignored.
    /// </summary>
    protected void SetTargetAction(MRCharacter target , string transition)
    {
        target.ActionStateManager.SetTransition(transition);
    }

    /// <summary>
    /// A null object is ignored, but the object must carry an MRCharacter component.
    /// </summary>
    protected void SetTargetAction(GameObject targetObject, string transition)
    {
        if (null == targetObject)
        {
            return;
        }

        MRCharacter target = targetObject.GetComponent<MRCharacter>();
        target.ActionStateManager.SetTransition(transition);
    }

    /// <summary>
    /// Sets how long the target stays down. A null object is skipped.
    /// </summary>
    public void SetTargetDownTime(GameObject targetObject, float time)
    {
        if (null == targetObject)
        {
            return;
        }

        MRCharacter target = targetObject.GetComponent<MRCharacter>();
        target.DownTime = time;
    }

    public void SetTargetDownTime(MRCharacter target, float time)
    {
        target.DownTime = time;
    }

    public bool IsDead()
    {
        return m_actor.IsDead;
    }

    public bool IsDoneAnimation()
    {
        // Asks the current action state whether its animation has finished.
        return m_actor.ActionStateManager.Current.IsDoneAnimation(); //runtime action
    }

    public void ResetAnimation()
    {
         m_actor.ActionStateManager.Current.ResetAnimation();
    }

    /// <summary>
    /// Applies only while the current action state's name contains "Attack", matched
    /// case-sensitively. The state's animation length is then set to the actor's current attack
    /// speed stat.
    /// </summary>
    public void ApplyAttackSpeed()
    {
        if(false == m_actor.ActionStateManager.Current.name.Contains("Attack"))
        {
            return;
        }

        m_actor.ActionStateManager.Current.AnimationLength = m_actor.Status.CurrentAtkSpeed;
    }

    /// <summary>
    /// Picks a point between minRange and maxRange from where the actor stands now.
    /// </summary>
    public void GoToRandomPosition(float minRange, float maxRange)
    {
        Vector3 randomPosition = PlayData.Sector.GetRandomPosition(m_actor.transform.position, minRange, maxRange);
        m_moveController.TargetPosition = randomPosition;
    }

    /// <summary>
    /// Registers the coroutine with the shared CoroutineManager on the Unity timer. The returned
    /// command is what StopCoroutine expects.
    /// </summary>
    public CoroutineCommand ExecuteCoroutine(IEnumerator<CoroutinePhase> coroutine)
    {
        return CoroutineManager.Instance.Register(coroutine , TimerType.Unity , true);
    }

    /// <summary>
    /// Commands that have already expired are skipped instead of being unregistered a second time.
    /// </summary>
    public void StopCoroutine(CoroutineCommand coroutineCommand)
    {
        if (coroutineCommand.IsExpired)
        {
            return;
        }

        CoroutineManager.Instance.Unregister(coroutineCommand);
    }

    public void AddHitObserver(HitObserver hitObserver)
    {
       m_actor.AddHitObserver(hitObserver);
    }

    public void RemoveHitObserver(HitObserver hitObserver)
    {
        m_actor.RemoveHitObserver(hitObserver);
    }

    /// <summary>
    /// Returns 0 when there is no owner, which looks the same as standing on the owner.
    /// </summary>
    public float GetDistanceFromOwner()
    {
        if(null == m_actor.Owner)
        {
            return 0.0f;
        }

        return (m_actor.Owner.transform.position - m_actor.transform.position).magnitude;
    }

    /// <summary>
    /// Needs both an owner and an idle transform. The destination is where Sector.Raycast from the
    /// owner toward the idle point ends, the same point GetDistanceFromIdlePos measures to.
    /// </summary>
    public void GoToOwner()
    {
        if(null == m_actor.Owner)
        {
            return;
        }

        if (null == m_actor.IdleTransform)
        {
            return;
        }

        Vector3 pos = PlayData.Sector.Raycast(m_actor.Owner.transform.position, m_actor.IdleTransform.position);
        Actor.MoveController.TargetPosition = pos;
    }

    /// <summary>
    /// Returns 0 when the owner or idle transform is missing. Otherwise it measures from the actor
    /// to the raycast point that GoToOwner would head for.
    /// </summary>
    public float GetDistanceFromIdlePos()
    {
        if (null == m_actor.Owner)
        {
            return 0.0f;
        }

        if (null == m_actor.IdleTransform)
        {
            return 0.0f;
        }

        Vector3 pos = PlayData.Sector.Raycast(m_actor.Owner.transform.position, m_actor.IdleTransform.position);

        return (pos - Actor.transform.position).magnitude;
    }


    /// <summary>
    /// Unlike the min/max overload, this one wanders around the actor's OriginPos rather than its
    /// current position.
    /// </summary>
    public void GoToRandomPosition(float range)
    {
        Vector3 randomPosition = PlayData.Sector.GetRandomPosition(m_actor.OriginPos, range);
        m_moveController.TargetPosition = randomPosition;
    }

    public Skill GetAIAvailableSkill()
    {
        return m_actor.GetAIAvailableSkill();
    }

    protected void GenerateCoolTime()
    {
        m_actor.GenerateCoolTime();
    }

    public bool UseSkill(Skill skill)
    {
        return m_actor.UseSkill(skill);      
    }

    /// <summary>
    /// Builds the monster's status from id and spawns it at the actor's position and rotation with
    /// the given AI. The monster inherits the actor's element.
    /// </summary>
    public void SummonMonster(int id, string aiName = "ai_monster_scoutaround")
    {
        MonsterStatus monsterStatus = new MonsterStatus(id);
        Monster monster = MRUtil.CreateMonster(monsterStatus, m_actor.transform.position, m_actor.transform.rotation, aiName, true);
        monster.Element = Actor.Element;
    }


    //특정 좌표에 몬스터 소환하는 함수
    public MRCharacter SummonMonster(int id, Vector3 summonPosition, string aiName = "ai_monster_scoutaround")
    { 
        MonsterStatus monsterStatus = new MonsterStatus(id);
        Monster monster = MRUtil.CreateMonster(monsterStatus, summonPosition, Quaternion.identity, aiName, true);
        monster.Element = Actor.Element;

        return monster;
    }

    /// <summary>
    /// Reads buff values from the first four guild skills in index order, so the guild must have at
    /// least four skill entries.
    /// </summary>
    public int[] GuildBuffValues()
    {
        return new int[4] { SingleTon<UserData>.Instance.Guild.Skill[0].BuffValue ,
                            SingleTon<UserData>.Instance.Guild.Skill[1].BuffValue ,
                            SingleTon<UserData>.Instance.Guild.Skill[2].BuffValue ,
                            SingleTon<UserData>.Instance.Guild.Skill[3].BuffValue } ;
    }

    /// <summary>
    /// Dead actors cannot buff themselves. The actor is passed as the buff's caster.
    /// </summary>
    public void AddBuff(string buffName, params int[] parameters)
    {
        if (m_actor.IsDead)
        {
            return;
        }
        m_actor.BuffManager.AddBuff(m_actor, buffName, parameters);
    }

    /// <summary>
    /// Skipped when there is no target or the target is dead. The actor is recorded as the caster.
    /// </summary>
    public void AddBuffToTarget(string buffName, params int[] parameters)
    {
        if (null == m_actor.TargetCharacter || m_actor.TargetCharacter.IsDead )
        {
            return;
        }

        m_actor.TargetCharacter.BuffManager.AddBuff(m_actor, buffName, parameters);
    }

    /// <summary>
    /// Skips objects without an MRCharacter component and dead targets, but a null targetObject
    /// throws on GetComponent.
    /// </summary>
    public void AddBuff(GameObject targetObject, string buffName, params int[] parameters)
    {
        MRCharacter target = targetObject.GetComponent<MRCharacter>();
        if (null == target || target.IsDead)
        {
            return;
        }

        target.BuffManager.AddBuff(m_actor, buffName, parameters);
    }

    /// <summary>
    /// Dead targets are skipped. A null target throws.
    /// </summary>
    public void AddBuff(MRCharacter target, string buffName, params int[] parameters)
    {
        if (target.IsDead)
        {
            return;
        }

        target.BuffManager.AddBuff(m_actor, buffName, parameters);
    }

    /// <summary>
    /// Objects without an MRCharacter component are skipped. Dead targets can still lose buffs.
    /// </summary>
    public void RemoveBuff(GameObject targetObject, string buffName)
    {
        MRCharacter target = targetObject.GetComponent<MRCharacter>();
        if (null == target)
        {
            return;
        }

        target.BuffManager.RemoveBuff(buffName);

    }

    public void RemoveBuff(MRCharacter target, string buffName)
    {
        target.BuffManager.RemoveBuff(buffName);
    }

    /// <summary>
    /// Clears every buff on target through its BuffManager.
    /// </summary>
    public void RemoveBuffAll(MRCharacter target)
    {
        target.BuffManager.RemoveAll();
    }
}
