/*
 * Kinds of game event, from level results to purchases and tower equipping.
 */
namespace Rooster
{
public enum EventCategory
{
    AchievementSuccess, ClickCrossAds, LevelFail, LevelPassed, ClickRestartGame, ClickExitMainGame, InAppSuccess, EquipTower, BuyTower
}
}
