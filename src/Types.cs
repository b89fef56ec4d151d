/*
 * Enums for entity kinds, attack kinds and entity status, plus extension methods on them.
 * EntityTypeMethods maps each entity type to its GameConstants static info record and reads single
 * stats from it. AttackTypeMethods describes how an attack is drawn: a beam, a splash, and the
 * splash radius.
 */
using UnityEngine;

public enum EntityType { Worker, Scout, Soldier, Archer, Knight, Mage, Catapult, Base, Tower, Barrack, Town }

public enum AttackType { Single, AoE, Impact }

/// <summary>
/// ALIVE comes first: it is the status a copy of an EntityInfo starts with.
/// </summary>
public enum EntityStatus { ALIVE, TO_BE_BORN, JUST_DIED }

    internal static class EntityTypeMethods {
        /// <summary>
        /// Each of the eleven EntityType members has a case. Null is returned only for a value
        /// outside the enum, after logging it.
        /// </summary>
        public static StaticEntityInfo GetStaticInfo(this EntityType type) {
            switch(type) {
                case EntityType.Worker: return GameConstants.WORKER_INFO;
                case EntityType.Scout: return GameConstants.SCOUT_INFO;
                case EntityType.Soldier: return GameConstants.SOLDIER_INFO;
                case EntityType.Archer: return GameConstants.ARCHER_INFO;
                case EntityType.Knight: return GameConstants.KNIGHT_INFO;
                case EntityType.Mage: return GameConstants.MAGE_INFO;
                case EntityType.Catapult: return GameConstants.CATAPULT_INFO;
                case EntityType.Base: return GameConstants.BASE_INFO;
                case EntityType.Tower: return GameConstants.TOWER_INFO;
                case EntityType.Barrack: return GameConstants.BARRACKS_INFO;
                case EntityType.Town: return GameConstants.TOWN_INFO;
            }
            Debug.Log("EntityType.GetStaticInfo: Unexpected type "+type);
            return null;
        }

        public static bool CanCarryResources(this EntityType type) {
            return type == EntityType.Worker;
        }

        public static int GetMaxHealth(this EntityType type) {
            return GetStaticInfo(type).maxHealth;
        }
        public static int GetAttackDamage(this EntityType type) {
            return GetStaticInfo(type).attackDamage;
        }
        public static float GetAttackDelay(this EntityType type) {
            return GetStaticInfo(type).attackDelay;
        }
        public static float GetMoveDelay(this EntityType type) {
            return GetStaticInfo(type).moveDelay;
        }
        public static int GetVisionRange(this EntityType type) {
            // The vision and attack range getters return the squared fields from the static info,
            // not plain distances.
            return GetStaticInfo(type).visionRangeSquared;
        }
        public static int GetMinAttackRange(this EntityType type) {
            return GetStaticInfo(type).minAttackRangeSquared;
        }
        public static int GetMaxAttackRange(this EntityType type) {
            return GetStaticInfo(type).maxAttackRangeSquared;
        }
        public static float GetResourceValue(this EntityType type) {
            return GetStaticInfo(type).resourceValue;
        }

        public static string GetSpritePath(this EntityType type, Team team) {
            // The path is "Textures/Sprites/", the type name, an underscore, then the team's short
            // string, for use with Resources.Load.
            return "Textures/Sprites/"+type+"_"+ TeamMethods.ToShortString(team);
        }

        public static bool HasAoEAttack(this EntityType type) {
            // Only Knight and Mage report an area attack.
            if(type==EntityType.Knight || type==EntityType.Mage) {
                return true;
            } else {
                return false;
            }
        }
    }

    internal static class AttackTypeMethods {
        public static bool HasBeam(this AttackType type) {
            // Single draws only a beam, Impact only a splash, and AoE both.
            return type==AttackType.Single || type==AttackType.AoE;
        }
        public static bool HasSplashEffect(this AttackType type) {
            return type==AttackType.Impact || type==AttackType.AoE;
        }
        public static float GetSplashRadius(this AttackType type) {
            // AoE splashes to 2.3, Impact to 1, and Single returns 0.
            switch(type) {
                case AttackType.AoE: return 2.3f;
                case AttackType.Impact: return 1f;
            }
            return 0;
        }
    }
