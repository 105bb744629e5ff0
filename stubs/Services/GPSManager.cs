// Stand-in for the Google Play Games services wrapper: prints what it was asked.
using System;
using UnityEngine;

namespace Rooster
{
public class GPSManager : SingletonGame<GPSManager>
{
    public void PutStar() { Engine.Log("[PlayGames] PutStar"); }
    public void PutScoreGame(float score) { Engine.Log("[PlayGames] PutScoreGame " + score); }
    public void PutLevel(int level) { Engine.Log("[PlayGames] PutLevel " + level); }
    public void UnLockAchievement(string id, Action<bool> callback) { Engine.Log("[PlayGames] UnLockAchievement " + id); }
    public void ShowAchievementUI() { Engine.Log("[PlayGames] ShowAchievementUI"); }
    public void AuthenticateAndShowLeaderBoard() { Engine.Log("[PlayGames] AuthenticateAndShowLeaderBoard"); }
}
}
