namespace SharedEngine.NativeBinder
{
    /// <summary>
    /// Google Play Games login, achievements and leaderboards. The IDs are the ones configured in
    /// Play Games Services.
    /// </summary>
    internal interface IGooglePlusKit
    {
        void RequestLogin();                            // 행아웃 로그인
        void RequestLogout();                           // 행아웃 로그아웃
        void RequestRevoke();                           // 행아웃 접근권한 취소
        void RequestOpenAchievement();                  // 제공된 업적 표시           
        void RequestOpenLeaderboard(string leaderBoardID);                  // 제공된 리더보드 표시
        void RequestPushAchievement(string achievementID);  // 업적을 달성했다고 Google Play 게임 서비스에 보고합니다.
        void RequestSetScore(string leaderboardID, int score);      // 리더보드에점수제출
    }
}
