/*
 * Networked item that only declares its VACUUM_CLEANER type and keeps PlayerItem's default use,
 * finish and command behaviour.
 */
using System;
using DeadlyRun.Game.Players;
using UnityEngine;

namespace DeadlyRun.Game.Items.PlayerItems
{
    public class VacuumCleanerItem : PlayerItem
    {
        public override PlayerItemType Type
        {
            get { return PlayerItemType.VACUUM_CLEANER; }
        }
    }
}
