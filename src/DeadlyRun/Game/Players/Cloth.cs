/*
 * A bone attachment that also carries its ClothData and an integer id, and prints both in
 * ToString.
 */
using DeadlyRun.Configs;

namespace DeadlyRun.Game.Players {
    public class Cloth : BoneAttachment {
        public ClothData data;
        public int id;

        public override string ToString() {
            return string.Format("Cloth, Data: {0}, Id: {1}", data, id);
        }
    }
}
