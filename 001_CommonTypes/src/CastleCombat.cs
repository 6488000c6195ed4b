/*
 * Holds the shared state and tuning constants for a castle battle: layout and world references,
 * kill and destruction counters, flags and clocks for special battle modes, research data for both
 * sides, and sound-effect banks. Read-only properties report inactive clocks as -1, so callers can
 * test for a running timer with a single comparison. Turret lookups index flat tables at
 * keepType*4 + turretID, giving each keep type four consecutive turret entries. The
 * arrow-frequency lookup clamps the keep level into the table's range before it optionally halves
 * the result.
 */
using System;

namespace CommonTypes
{
    public partial class CastleCombat
    {
/// <summary>
/// Degrees per radian (180/pi), the inverse of DEG2RAD below.
/// </summary>
private const double RAD2DEG = 57.2957795;

public CastleLayout castleLayout;
public WorldData worldData;
bool newElementsCreated = true;

/// <summary>
/// Evaluates to 900. The rally cry below is exactly half of that, 450, because 300*3 = 900 divides
/// evenly by 2 in integer arithmetic.
/// </summary>
public const int CAPTAIN_BATTLE_CRY_DURATION = 300 * 3;
public const int CAPTAIN_RALLY_CRY_DURATION = 300 * 3 / 2;

public const int DEFAULT_ROTATE_SPEED = 5;
public const int DEFAULT_TROOP_MOVE_SPEED = 20;
public const int DEFAULT_DAMAGE_RATE = 40;    
public const int ANIM_SPEED = 2;

public const int ARROW_SPEED_MODIFIER = 8;

/// <summary>
/// Sixteen facings in steps of 22.5 degrees, running E, ESE, SE and on to S at 4, W at 8 and N at
/// 12. Each value is therefore the angle from east toward south divided by 22.5.
/// </summary>
public const int ARROW_FACE16_E = 0;
public const int ARROW_FACE16_ESE = 1;
public const int ARROW_FACE16_SE = 2;
public const int ARROW_FACE16_SSE = 3;
public const int ARROW_FACE16_S = 4;
public const int ARROW_FACE16_SSW = 5;
public const int ARROW_FACE16_SW = 6;
public const int ARROW_FACE16_WSW = 7;
public const int ARROW_FACE16_W = 8;
public const int ARROW_FACE16_WNW = 9;
public const int ARROW_FACE16_NW = 10;
public const int ARROW_FACE16_NNW = 11;
public const int ARROW_FACE16_N = 12;
public const int ARROW_FACE16_NNE = 13;
public const int ARROW_FACE16_NE = 14;
public const int ARROW_FACE16_ENE = 15;

// Regarding MOVE_MODES - no matter what kind of object it is, it always
// stays where it is until a new action is needed
const int MOVE_BLOCKED = 1;
const int MOVE_FREE = 2;
const int MOVE_ATTACK_TROOP = 3;
const int MOVE_ATTACK_INFRASTRUCTURE = 4;
const int MOVE_ATTACK_MOAT = 5;

const int BALLISTA_FIRE_RATE = 200;
const int BALLISTA_ANIM_SPEED = 3;

const double DEG2RAD = 0.0174533; // Used to convert DEG to RADIANS

public const double GravityValue = 9.812;
/// <summary>
/// Gravity squared, about 96.28, kept as a constant so the square is not recomputed on each use.
/// </summary>
const double GravityValue2 = GravityValue * GravityValue;

const double MISSILE_LAUNCH_ANGLE = 30.0;
const double MISSILE_TRAVEL_SPEED = 0.1;
const double MISSILE_START_HEIGHT = 30.0;  // How high the missile starts from it's base

const double BOMBARD_MISSILE_LAUNCH_ANGLE = 60.0;
const int BOMBARD_FIRE_RATE = 270;

const int AD_REBUILD_TIME = 60;
const int AD_SPREAD_MAX = 22;

const int KNIGHT_REBUILD_TIME = 120;

/// <summary>
/// Zero means the cell has no obstacle; the nonzero values name what kind of obstacle is there.
/// </summary>
const int OBSTACLE_NONE = 0;

const int OBSTACLE_BLOCKED = 1;
const int OBSTACLE_WOODEN = 2;
const int OBSTACLE_STONE = 3;
const int OBSTACLE_MOAT = 4;

const int DEFAULT_FIRE_LOOPS = 2;

private BattleBuilding tunnelBuilding=null;
private int tunnelMode;
private int tunnelCount;
private int tunnelLeft;

private int numReinforcementPeasantsKilled;
private int numReinforcementArchersKilled;
private int numReinforcementPikemenKilled;
private int numReinforcementSwordsmenKilled;
private int numCastleInfrastructureDestroyed;

private int attackerMaxX;
private int attackerInnerBoxMaxX;
private int attackerInnerBoxMaxY;

// Pillage Battle Data
private bool pillageBattle = false;
private int pillagePercent;
private int pillageBattleMode;
private int pillageTimeSinceLastMove;

private bool ransackMode;
private bool raidMode;

// Last Stand, people were not killed immediately enough when the attackers escaped for battle end,
// so this flag is set to prevent more damage
private bool stopAllFighting;

private bool troopsReachedCentre;

public bool soundTracking;

public CastleResearchData defenderResearchData;
public CastleResearchData attackerResearchData;

int totalBallistaBoltsFired;
int totalOilPoured;
int totalTrapsOpened;

public int TickValue=0;

public bool battlePaused;            // true if the battle is paused (i.e. between waves)
public bool battleEnded=false;        // true once the battle has ended
public bool battleAttackerVictory;   // true if attacker won battle, false if defender won

public int battleTreasureCastlePieceHitType;

int lastDefenderMaxX;
int lastDefenderMaxY;

int keepType;
int landType;
int knightMapType;

bool wolfCamp;
bool banditCamp;
bool aiCastle;

private int surpriseAttackMode;
private int surpriseAttackSize;
private int surpriseAttackClock;

public bool SurpriseAttackInPlay;
public bool SurpriseAttackPlayed;
private int lastStandMode;
private int lastStandSize;
private int lastStandClock;

public bool LastStandInPlay;
public bool LastStandPlayed;

private int sallyForthMode;
private int sallyForthStep;
private int sallyForthSize;
private int sallyForthClock;

private int arrowID;
private int rockID;

#region events

private RockChipCallback rockChipCallback;

#endregion events
#region sounds
public BattleSFX arrowSounds;
public BattleSFX meleeLightSounds;
public BattleSFX meleeMetalSounds;
public BattleSFX infraWoodSounds;
public BattleSFX infraStoneSounds;
public BattleSFX oilPotSounds;
public BattleSFX ballistaBoltSounds;
public BattleSFX troopDeathSounds;
public BattleSFX troopDeathOnFireSounds;
public BattleSFX infraWoodDestroyedSounds;
public BattleSFX infraStoneSmallDestroyedSounds;
public BattleSFX infraStoneLargeDestroyedSounds;
public BattleSFX rockFiredSounds;
public BattleSFX rockLandsSounds;
public BattleSFX rockHitsSounds;
public BattleSFX captainDelaySounds;
public BattleSFX captainRallyCrySounds;
public BattleSFX captainBattleCrySounds;
public BattleSFX pitsOpenSounds;
public BattleSFX horseDieSounds;
public BattleSFX wolfDieSounds;
public BattleSFX catapultDieSounds;
#endregion sounds

    /// <summary>
    /// Counted from treasureList on every read, so the value always matches the list's current
    /// size.
    /// </summary>
    public int numTreasurePieces 
    {
        get{return treasureList.Count;}
    }
    public int PillageClock
    {
        // Gives -1 outside a pillage battle or once the clock reaches zero. Callers can treat any
        // negative value as "no pillage timer".
        get{ if (pillageBattle && pillageClock>0) return pillageClock; return -1;}
    }
    public int PillageClockMax
    {
        get{return pillageClockMax;}
    }
    public int ReportClock
    {
        // Gives -1 when the report clock is zero or negative, mirroring PillageClock.
        get{ if (reportClock>0) return reportClock; return -1;}
    }
    public int ReportClockMax
    {
        get{return reportClockMax;}
    }
    public bool showReport()
    {
        // An attacker victory shows the report at once. Otherwise the report waits until
        // reportClock has run down to zero.
        if (reportClock<=0 || battleAttackerVictory)
            return true;
            
        return false;
    }

    public bool AttackersReachedCentre
    {
        get{return troopsReachedCentre;}
    }



public int getRealTurretHeight(int turretID,int keepType)
{
    // The table holds four entries per keep type. For example, keepType 2 with turretID 3 reads
    // index 11, so turretID 0 to 3 stays within that keep type's block.
    int realHeight = turretRealFireHeights[keepType*4+turretID];
    return realHeight;
}

public int getTurretHeight(int turretID,int keepType,bool collapsed)
{
    int height;
    // The collapsed and real tables use the same keepType*4 + turretID layout, so only the table
    // chosen differs.
    if (collapsed)
        height=turretCollapsedFireHeights[keepType*4+turretID];
    else
        height=turretRealFireHeights[keepType*4+turretID];
    
    return height;
}

public int getTurretArrowFrequency()
{
    // The level is one less than keepType, and a bandit camp forces level 1. The bandit override
    // comes before the clamp, so every path is bounded. For example, keepType 12 gives 11, which
    // is clamped to 9, and keepType 0 gives -1, which is clamped to 0.
    int keepLevel = keepType-1;
    if (banditCamp) keepLevel = 1;
    if (keepLevel<0) keepLevel=0;
    if (keepLevel>9) keepLevel=9;
    
    int arrows = turretArrowFrequencies[keepLevel];
    if (CARDTYPE_CALL_TO_ARMS)
    {
        // Halves the value and rounds up, so 5 becomes 3, 4 becomes 2, and 1 stays 1. A nonzero
        // frequency therefore never drops to zero.
        arrows = (arrows+1)/2;
    }
    return arrows;
}

public void InitExtremeLogging(string fileName)
{
}

public void CloseExtremeLogging()
{
}
}
}
