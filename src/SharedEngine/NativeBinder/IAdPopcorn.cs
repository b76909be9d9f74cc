/*
 * Internal interface of five calls, each taking a package string first, covering setup, user ID,
 * the offer wall and rewards.
 */
using UnityEngine;

namespace SharedEngine.NativeBinder
{
    internal interface IAdPopcorn
    {
        void Initialize(string package, string mediaKey, string hashKey);
        void SetUserID(string package, string userID);
        void OpenOfferWall(string package);
        void VerifyReward(string package, string rewardKey);
        void ResetRewardList(string package);
    }
}
