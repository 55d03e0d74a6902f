using DeadlyRun.Tools;
using UnityEngine;

namespace DeadlyRun.Levels {
    /// <summary>
    /// Vertical limits of a level: floor and ceiling borders plus its location.
    /// </summary>
    public class LevelDescriptor : MonoBehaviour {
        public LevelBorder LevelFloor;
        public LevelBorder LevelCeil;
        public Location Location;

        /// <summary>
        /// Определяет, находиться ли объект ниже пола данного уровня.
        /// </summary>
        /// <param name="obj">Объект, который сверяется с полами уровня.</param>
        /// <returns>true - объект находиться НИЖЕ чем пол данного уровня,
        /// false - нет</returns>
        public bool IsUnderTheLevelFloor(GameObject obj) {
            // The comparison is strict, so an object exactly at floor height is not below it.
            return obj.transform.position.y < LevelFloor.Y;
        }
    }
}
