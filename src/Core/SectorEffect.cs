/*
 * One signed adjustment to a sector's stat, applied and clamped by GameManager.RunSectorEffects.
 */
using UnityEngine;
using AYellowpaper.SerializedCollections;
using System;

namespace Core
{
    [Serializable]
    public class SectorEffect
    {

        public Sector sectorToAffect;

        [Tooltip("How much the sector should be increased or negatively affected")]
        public float increaseSectorBy;
    }
}
