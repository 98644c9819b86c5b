/*
 * A random event tied to one sector. It becomes eligible while that sector's stat is strictly
 * above or below sectorTriggerAt, depending on triggerSectorWhen.
 */
using System;
using UnityEngine;

namespace Core
{
    [Serializable]
    public class SectorEvent : RandomEvent
    {
        [Header("Sector Event Info")] public Sector sector;

        public TriggerSectorWhen triggerSectorWhen;

        public float sectorTriggerAt;

        public bool CanTriggerSectorEvent()
        {
            var sectorStatValue = GameManager.GameManagerInstance.SectorStats[this.sector];
            // Equal values never trigger: a threshold of 50 with a stat of 50 fails both tests.
            return (triggerSectorWhen == TriggerSectorWhen.AboveValue &&
                    this.sectorTriggerAt < sectorStatValue) ||
                   (triggerSectorWhen == TriggerSectorWhen.BelowValue &&
                    this.sectorTriggerAt > sectorStatValue);
        }
    }
}
