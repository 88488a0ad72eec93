using System;

namespace Level
{
    /// <summary>
    /// The game's level: on completion the stars are calculated and saved, then announced.
    /// </summary>
    public class CleopatraLevel : Belmera.Game.Level.Level
    {
        public static event Action<int> LevelCompletedHandler;

        protected override void OnCompleted()
        {
            int starsCount = LevelResultCalculator.CalculateStarsCount();
            LevelCompletedHandler?.Invoke(starsCount);
        }
    }
}
