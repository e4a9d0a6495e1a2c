public enum NotificationType
{
    // SPAWN NOTIFICATIONS
    OnSpawnEnemy = 0,
    /// <summary>
    /// Members after the first are implicitly numbered in declaration order.
    /// </summary>
    OnSpawnMultipleEnemies,
    OnSpawnBuilding,
    OnSpeedUp,
    OnTouchedScreen,

    // PLAYER NOTIFICATIONS
    OnPlayerDestroyed,
    OnPlayerReceiveDamage,
    OnPlayerHitFromBack,
    OnPlayerHitFromSide,

    // APP FLOW NOTIFICATIONS
    OnIntroDone,
    OnPressedReturnToMenu,
    OnPressedPlayAgain,
    OnBoughtItem,
    OnFadeOutDone,
    OnBadgeUpdate,
    OnVideoShown,
    OnScoreLoaded,

    // This needs to be last!
    TotalNotifications
}
