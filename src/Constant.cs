/*
 * Holds shared game values: placement angles and distances, wait periods, render positions, color
 * tags and AI names. It also holds two rings of positions around a character, built on first read
 * and then cached. CardmonPos and AroundPos both place points 2.5 units from the origin in the XZ
 * plane, with angle 0 pointing along +Z. MaxString is loaded lazily from the string table.
 */
using UnityEngine;
using System;
using SharedEngine;
using SharedEngine.Network;
using SharedEngine.UI;
using SharedEngine.States;
using Shared.Data;
using Shared.Helper;
using MR;

public class Constant
{
	public const float CardmonBatchAngle = 60f;
	public const float DistanceFromCharacter = 2.5f;
	public const int ColosseumRatio = 100;

	/// <summary>
	/// Three spans of 168, 20 and 20 hours.
	/// </summary>
	public static readonly TimeSpan WakeUpTime = new TimeSpan(168, 0, 0);
	public static readonly TimeSpan SocialPointTime = new TimeSpan(20, 0, 0);
	public static readonly TimeSpan UseFriendTime = new TimeSpan(20, 0, 0);

	public static Vector3 CharacterRenderActorPos = new Vector3(0.0f, -1.75f, 3.0f);
	public static Vector3 CardmonRenderActorPos = new Vector3(0.0f, -1.15f, 2.5f);
    public static Vector3 MonsterRenderActorPos = new Vector3(0f, -8f, 20f);

	/// <summary>
	/// Every caller receives the same cached array, so writing to an element changes it for all
	/// later readers.
	/// </summary>
	private static Vector3[] s_cardmonPos = null;
	public static Vector3[] CardmonPos
	{
		get
		{
			if (s_cardmonPos == null)
			{
				// Eighteen entries at 60 degree steps cover three full turns, so entry i and entry
				// i+6 share a position. For example, i=1 gives x≈2.165 and z=1.25.
				s_cardmonPos = new Vector3[18];
                for (int i = 0; i < s_cardmonPos.Length; i++)
                {
                    // Converts degrees to radians; for example, i=3 gives 180 degrees, which is π.
                    float angle = (CardmonBatchAngle * i / 180f) * Mathf.PI;
                    Vector3 pos = new Vector3(0f, 0f, 0f);
                    pos.x = (DistanceFromCharacter * Mathf.Sin(angle));
                    pos.z = (DistanceFromCharacter * Mathf.Cos(angle));

                    s_cardmonPos[i] = pos;
                }
            }

			return s_cardmonPos;
		}
	}

    private static Vector3[] s_aroundPos = null;
	public static Vector3[] AroundPos
    {
        get
        {
            if (s_aroundPos == null)
            {
                // Twelve entries at 30 degree steps cover exactly one turn. For example, i=3 gives
                // 90 degrees, the point (2.5, 0, 0). MaxAroundPos is a const, so it can be used
                // here even though it is declared further down.
                s_aroundPos = new Vector3[MaxAroundPos];
                for (int i = 0; i < s_aroundPos.Length; i++)
                {
                    float angle = (30f * i / 180f) * Mathf.PI;
                    Vector3 pos = new Vector3(0f, 0f, 0f);
                    pos.x = (DistanceFromCharacter * Mathf.Sin(angle));
                    pos.z = (DistanceFromCharacter * Mathf.Cos(angle));

                    s_aroundPos[i] = pos;
                }
            }
            return s_aroundPos;
        }
    }

    public enum Country
	{
		Korean,
		Taiwan,
        International,
	}

    public const string WhiteColor = "#ffffff#";
    public const string BlackColor = "#000000#";
    public const string GrayColor = "#808080#";

    public const string PVPAI = "ai_character_pvp";
    public const string FriendAI = "ai_character_friend";

    public const int MaxAroundPos = 12;
    private static string s_maxString = "";
    public static string MaxString
    {
        get
        {
            // While the cached value is still empty, every read repeats the string table lookup.
            if (string.IsNullOrEmpty(s_maxString))
                StringTable.GetProperty(278, ref s_maxString);

            return s_maxString;
        }
    }
}
