using System;
using System.Collections.Generic;

namespace CommonTypes
{
    /// <summary>
    /// The battle engine that moveTroops drives: set-up, routing, movement, melee, missiles,
    /// defences, fire and the card effects. The hit points, damages, ranges and rates below are a
    /// reading of their users (inferred values).
    /// </summary>
    public partial class CastleCombat
    {
        const int ARCHER_RANGE = 20;
        const int TOWER_ARCHER_RANGE = 28;
        const int TURRET_RANGE = 30;
        const int BALLISTA_RANGE = 40;
        const int BOMBARD_RANGE = 50;
        const int BOMBARD_MIN_RANGE = 5;
        const int PILLAGE_ZONE_RADIUS = 8;
        const int SALLY_FORTH_TRIGGER_RANGE = 25;
        const int SURPRISE_ATTACK_DELAY = 300;
        const int SURPRISE_ATTACK_SIZE = 10;
        const int LAST_STAND_TRIGGER = 3;
        const int LAST_STAND_SIZE = 6;
        const int OIL_DAMAGE = 300;
        const int FIRE_DAMAGE = 2;
        const int FIRE_FRAMES = 16;
        const double MISSILE_TILES_PER_TICK = MISSILE_TRAVEL_SPEED * 5;
        const short ROUTE_UNREACHED = short.MaxValue;

        public CastleCombat() : this(null)
        {
        }

        /// <summary>
        /// Makes the sound queues and route maps, so a battle can start at once; the callback is
        /// told of every rock that lands.
        /// </summary>
        public CastleCombat(RockChipCallback rockChipCallback)
        {
            this.rockChipCallback = rockChipCallback;
            BattleSFX[] queues = new BattleSFX[22];
            for (int i = 0; i < queues.Length; i++)
                queues[i] = new BattleSFX();
            arrowSounds = queues[0]; meleeLightSounds = queues[1]; meleeMetalSounds = queues[2];
            infraWoodSounds = queues[3]; infraStoneSounds = queues[4]; oilPotSounds = queues[5];
            ballistaBoltSounds = queues[6]; troopDeathSounds = queues[7]; troopDeathOnFireSounds = queues[8];
            infraWoodDestroyedSounds = queues[9]; infraStoneSmallDestroyedSounds = queues[10];
            infraStoneLargeDestroyedSounds = queues[11]; rockFiredSounds = queues[12]; rockLandsSounds = queues[13];
            rockHitsSounds = queues[14]; captainDelaySounds = queues[15]; captainRallyCrySounds = queues[16];
            captainBattleCrySounds = queues[17]; pitsOpenSounds = queues[18]; horseDieSounds = queues[19];
            wolfDieSounds = queues[20]; catapultDieSounds = queues[21];
            foreach (short[][] routeMap in new[] { attackerRouteMap, defenderRouteMap, ADRouteMap, knightRouteMap, obstacleMap, obstacleMap_Defender })
                for (int x = 0; x < 118; x++)
                    routeMap[x] = new short[118];
        }

        #region cards
        static bool cardInPlay(CastleResearchData research, int cardType)
        {
            return research != null && Array.IndexOf(new[] { research.cardInPlay1, research.cardInPlay2, research.cardInPlay3,
                research.cardInPlay4, research.cardInPlay5, research.cardInPlay6, research.cardInPlay7, research.cardInPlay8,
                research.cardInPlay9, research.cardInPlay10 }, cardType) >= 0;
        }

        public bool CARDTYPE_EXPERT_TURRETS { get { return cardInPlay(defenderResearchData, CardTypes.CARDTYPE_EXPERT_TURRETS); } }
        public bool CARDTYPE_EXPERT_TUNNELLING { get { return cardInPlay(defenderResearchData, CardTypes.CARDTYPE_EXPERT_TUNNELLING); } }
        public bool CARDTYPE_CALL_TO_ARMS { get { return cardInPlay(defenderResearchData, CardTypes.CARDTYPE_CALL_TO_ARMS); } }

        /// <summary>
        /// How long an opened pit stays open and hurts: doubled by the reuse-pits card, so it is used again (inferred length).
        /// </summary>
        public int CARD_reusePit(int openTicks)
        {
            return cardInPlay(defenderResearchData, CardTypes.CARDTYPE_REUSE_PITS) ? openTicks * 2 : openTicks;
        }

        /// <summary>
        /// The attackers' sappers card adds half again to damage against walls, towers and gates.
        /// </summary>
        public float CARDS_adjustDamageToDoToInfrastructure(int elementType, float damage)
        {
            int obstacle = obstacleFor(elementType);
            if ((obstacle == OBSTACLE_WOODEN || obstacle == OBSTACLE_STONE) && cardInPlay(attackerResearchData, CardTypes.CARDTYPE_SAPPERS))
                return damage * 1.5f;
            return damage;
        }
        #endregion cards

        #region unit and piece values
        public int getUnitMaxDamage(int elementType)
        {
            switch (elementType)
            {
                case 71: case 81: case 83: case 91: return 300;
                case 72: case 92: return 120;
                case 73: case 82: case 93: return 250;
                case 74: case 94: return 250;
                case 75: return 1;
                case 77: return 150;
                case 78: return 500;
                default:
                    if ((elementType >= 85 && elementType <= 89) || (elementType >= 100 && elementType <= 109))
                        return 600;
                    return 100;
            }
        }

        public float getMeleeDamageAmount(int elementType)
        {
            switch (elementType)
            {
                case 71: case 81: case 83: case 91: return 35f;
                case 72: case 92: return 8f;
                case 73: case 82: case 93: return 20f;
                case 77: return 25f;
                case 78: return 50f;
                case 94: return 0f;
                default:
                    if ((elementType >= 85 && elementType <= 89) || (elementType >= 100 && elementType <= 109))
                        return 40f;
                    return 10f;
            }
        }

        // Ticks between melee blows.
        public int getMeleeDamageRate(int elementType)
        {
            switch (elementType)
            {
                case 70: case 80: case 90: case 78: return 30;
                case 73: case 82: case 93: return 45;
                default: return DEFAULT_DAMAGE_RATE;
            }
        }

        public int getInfrastructureDamageRate(int elementType)
        {
            return DEFAULT_DAMAGE_RATE;
        }

        /// <summary>
        /// A piece's hit points, raised by the defender's defences research.
        /// </summary>
        public int getInfrastructureMaxDamage(int elementType, int defencesLevel)
        {
            int hp;
            switch (elementType)
            {
                case CastlesCommon.CASTLE_PIECE_WOOD_WALL: case CastlesCommon.CASTLE_PIECE_WOOD_WALL_BLOCK: hp = 400; break;
                case CastlesCommon.CASTLE_PIECE_STONE_WALL: case CastlesCommon.CASTLE_PIECE_STONE_WALL_BLOCK: hp = 1200; break;
                case CastlesCommon.CASTLE_PIECE_STONE_TOWER1: hp = 1500; break;
                case CastlesCommon.CASTLE_PIECE_STONE_TOWER2: hp = 2000; break;
                case CastlesCommon.CASTLE_PIECE_STONE_TOWER3: hp = 2500; break;
                case CastlesCommon.CASTLE_PIECE_STONE_TOWER4: hp = 3000; break;
                case CastlesCommon.CASTLE_PIECE_GATE_HOUSE_NS: case CastlesCommon.CASTLE_PIECE_GATE_HOUSE_EW: hp = 2000; break;
                case CastlesCommon.CASTLE_PIECE_WOOD_GATE_HOUSE_NS: case CastlesCommon.CASTLE_PIECE_WOOD_GATE_HOUSE_EW: hp = 1200; break;
                case CastlesCommon.CASTLE_PIECE_MOAT: hp = 300; break;
                case CastlesCommon.CASTLE_PIECE_PIT: hp = Math.Max(1, worldData.castleHPS_Pit); break;
                case CastlesCommon.CASTLE_PIECE_BALLISTA_TOWER: hp = 800; break;
                case CastlesCommon.CASTLE_PIECE_TUNNEL: hp = 500; break;
                default:
                    hp = obstacleFor(elementType) == OBSTACLE_WOODEN ? 1000 : 1500;
                    break;
            }
            return (int)(hp * ResearchData.defencesResearch[defencesLevel]);
        }
        #endregion unit and piece values

        #region maps and routes
        static bool inGrid(int x, int y)
        {
            return x >= 0 && y >= 0 && x < 118 && y < 118;
        }

        // How a castle piece stands in the attackers' way.
        static int obstacleFor(int elementType)
        {
            if (elementType >= CastlesCommon.CASTLE_PIECE_ROCK_SMALL_1 && elementType <= CastlesCommon.CASTLE_PIECE_ROCK_END)
                return OBSTACLE_BLOCKED;
            switch (elementType)
            {
                case CastlesCommon.CASTLE_PIECE_MOAT:
                    return OBSTACLE_MOAT;
                case CastlesCommon.CASTLE_PIECE_GUARD_HOUSE:
                case CastlesCommon.CASTLE_PIECE_WOOD_WALL:
                case CastlesCommon.CASTLE_PIECE_WOOD_GATE_HOUSE_NS:
                case CastlesCommon.CASTLE_PIECE_WOOD_GATE_HOUSE_EW:
                case CastlesCommon.CASTLE_PIECE_BALLISTA_TOWER:
                case CastlesCommon.CASTLE_PIECE_GUARD_HOUSE_2_GFXONLY:
                case CastlesCommon.CASTLE_PIECE_GUARD_HOUSE_3_GFXONLY:
                case CastlesCommon.CASTLE_PIECE_GUARD_HOUSE_4_GFXONLY:
                case CastlesCommon.CASTLE_PIECE_WOOD_WALL_BLOCK:
                    return OBSTACLE_WOODEN;
                case CastlesCommon.CASTLE_PIECE_SMELTER:
                case CastlesCommon.CASTLE_PIECE_STONE_WALL:
                case CastlesCommon.CASTLE_PIECE_GATE_HOUSE_NS:
                case CastlesCommon.CASTLE_PIECE_GATE_HOUSE_EW:
                case CastlesCommon.CASTLE_PIECE_TURRET:
                case CastlesCommon.CASTLE_PIECE_BOMBARD:
                case CastlesCommon.CASTLE_PIECE_STONE_WALL_BLOCK:
                    return OBSTACLE_STONE;
            }
            if (elementType >= CastlesCommon.CASTLE_PIECE_STONE_TOWER1 && elementType <= CastlesCommon.CASTLE_PIECE_STONE_TOWER10)
                return OBSTACLE_STONE;
            if (elementType >= CastlesCommon.CASTLE_PIECE_WOOD_TOWER1 && elementType <= CastlesCommon.CASTLE_PIECE_WOOD_TOWER10)
                return OBSTACLE_WOODEN;
            // Ground, the keep, pits, the tunnel and the treasure pieces can be walked on.
            return OBSTACLE_NONE;
        }

        /// <summary>
        /// Builds the shared boundary maps once (again if the land type changes) and clears this
        /// battle's route maps.
        /// </summary>
        void initRouteMaps(bool forest)
        {
            if (!boundaryMapCreated || boundaryMapCreatedAsForest != forest)
            {
                for (int x = 0; x < 118; x++)
                {
                    blankBoundaryMap[x] = new short[118];
                    pillageBlankBoundaryMap[x] = new short[118];
                    pillageLeaveTargetMap[x] = new bool[118];
                    for (int y = 0; y < 118; y++)
                    {
                        bool edge = x == 0 || y == 0 || x == 117 || y == 117;
                        blankBoundaryMap[x][y] = ROUTE_UNREACHED;
                        pillageBlankBoundaryMap[x][y] = edge ? (short)0 : ROUTE_UNREACHED;
                        pillageLeaveTargetMap[x][y] = edge;
                    }
                }
                boundaryMapCreated = true;
                boundaryMapCreatedAsForest = forest;
            }
            for (int x = 0; x < 118; x++)
            {
                Array.Copy(blankBoundaryMap[x], attackerRouteMap[x], 118);
                Array.Copy(blankBoundaryMap[x], defenderRouteMap[x], 118);
                Array.Copy(blankBoundaryMap[x], ADRouteMap[x], 118);
                Array.Copy(blankBoundaryMap[x], knightRouteMap[x], 118);
            }
            knightMapType = 0;
        }

        /// <summary>
        /// Obstacles from the current layout: the attackers' kind of obstacle per tile, and 1 on
        /// the defenders' map wherever anything stands in the way.
        /// </summary>
        void buildObstacleMap()
        {
            for (int x = 0; x < 118; x++)
            {
                for (int y = 0; y < 118; y++)
                {
                    int obstacle = obstacleFor(castleLayout.map[x, y]);
                    obstacleMap[x][y] = (short)obstacle;
                    obstacleMap_Defender[x][y] = (short)(obstacle == OBSTACLE_NONE ? 0 : 1);
                }
            }
        }

        /// <summary>
        /// Cost to reach the target from every tile, walking to any of the eight neighbours and
        /// paying the entered tile's obstacle cost. The target is the centre, or the map edge once
        /// the attackers are leaving with their pillage.
        /// </summary>
        void buildAttackerRouteMap(bool fullRebuild)
        {
            bool leaving = pillageBattle && pillageBattleMode == 1;
            int[] costs = leaving ? obstacleCostsPillageOut : obstacleCosts;
            short[][] start = leaving ? pillageBlankBoundaryMap : blankBoundaryMap;
            for (int x = 0; x < 118; x++)
                Array.Copy(start[x], attackerRouteMap[x], 118);
            if (!leaving)
                attackerRouteMap[59][59] = 0;
            fillRouteMap(attackerRouteMap, (x, y) => costs[obstacleMap[x][y]]);
            lastTickRebuild = TickValue;
        }

        /// <summary>
        /// Spreads the costs out from the tiles that already hold a value, through a circular
        /// queue, until no tile can be reached more cheaply. A cost below zero cannot be entered.
        /// </summary>
        void fillRouteMap(short[][] map, Func<int, int, int> enterCost)
        {
            bool[,] queued = new bool[118, 118];
            int head = 0, tail = 0, size = nodeListX.Length;
            for (int x = 0; x < 118; x++)
            {
                for (int y = 0; y < 118; y++)
                {
                    if (map[x][y] != ROUTE_UNREACHED)
                    {
                        nodeListX[tail] = (short)x; nodeListY[tail] = (short)y;
                        tail = (tail + 1) % size;
                        queued[x, y] = true;
                    }
                }
            }
            while (head != tail)
            {
                int cx = nodeListX[head], cy = nodeListY[head];
                head = (head + 1) % size;
                queued[cx, cy] = false;
                int cost = enterCost(cx, cy);
                if (cost < 0)
                    continue;
                int value = map[cx][cy] + cost;
                for (int d = 0; d < 8; d++)
                {
                    int nx = cx + dirc8X[d], ny = cy + dirc8Y[d];
                    if (!inGrid(nx, ny) || map[nx][ny] <= value)
                        continue;
                    map[nx][ny] = (short)value;
                    if (!queued[nx, ny])
                    {
                        nodeListX[tail] = (short)nx; nodeListY[tail] = (short)ny;
                        tail = (tail + 1) % size;
                        queued[nx, ny] = true;
                    }
                }
            }
        }

        /// <summary>
        /// The knights' map: steps to the nearest attacker over ground the defenders can walk.
        /// </summary>
        void buildSallyForthMap()
        {
            for (int x = 0; x < 118; x++)
                Array.Copy(blankBoundaryMap[x], knightRouteMap[x], 118);
            foreach (BattleTroop attacker in attackerList)
                knightRouteMap[attacker.xPos][attacker.yPos] = 0;
            fillRouteMap(knightRouteMap, (x, y) => obstacleMap_Defender[x][y] == 0 ? 1 : -1);
            lastTickKnightRebuild = TickValue;
            knightMapType = 1;
        }
        #endregion maps and routes

        #region movement
        /// <summary>
        /// Sixteen-way direction from the first tile to the second, east 0 and clockwise with y
        /// growing downward.
        /// </summary>
        public int get_16_facing(int fromX, int fromY, int toX, int toY)
        {
            if (fromX == toX && fromY == toY)
                return ARROW_FACE16_E;
            double angle = Math.Atan2(toY - fromY, toX - fromX) * RAD2DEG;
            if (angle < 0)
                angle += 360;
            return (int)Math.Round(angle / 22.5) % 16;
        }

        /// <summary>
        /// Turns the troop's target facing (eight ways, 0 north and clockwise) toward a tile; a
        /// negative tile means no target. A different facing starts the turning clock.
        /// </summary>
        void setFacing(BattleTroop troop, int x, int y)
        {
            if (x < 0 || y < 0)
                return;
            troop.targetFacing = ((get_16_facing(troop.xPos, troop.yPos, x, y) + 1) / 2 + 2) % 8;
            if (troop.targetFacing != troop.facing)
                troop.facingClock = DEFAULT_ROTATE_SPEED;
        }

        /// <summary>
        /// One turning step every DEFAULT_ROTATE_SPEED ticks, the shorter way round. True once the
        /// troop faces its target.
        /// </summary>
        bool rotateTroop(BattleTroop troop)
        {
            if (troop.facingClock > 0)
                troop.facingClock--;
            if (troop.facingClock > 0)
                return false;
            if (troop.facing != troop.targetFacing)
            {
                int turn = (troop.targetFacing - troop.facing + 8) % 8;
                troop.facing = (troop.facing + (turn <= 4 ? 1 : 7)) % 8;
                if (troop.facing != troop.targetFacing)
                {
                    troop.facingClock = DEFAULT_ROTATE_SPEED;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Moves the troop onto the tile and times the step: knights and wolves run, diagonal
        /// steps take longer.
        /// </summary>
        void moveTroop(BattleTroop troop, int x, int y)
        {
            int speed = troop.elementType == 77 || troop.elementType == 78 ? DEFAULT_TROOP_MOVE_SPEED / 2 : DEFAULT_TROOP_MOVE_SPEED;
            if (x != troop.xPos && y != troop.yPos)
                speed = speed * 14 / 10;
            castleLayout.removeTroop(troop.xPos, troop.yPos, troop.elementID);
            setFacing(troop, x, y);
            troop.facing = troop.targetFacing;
            troop.facingClock = 0;
            troop.xPos = (byte)x;
            troop.yPos = (byte)y;
            castleLayout.addElements(new List<CastleElement> { troop });
            troop.moving = true;
            troop.moved = true;
            troop.moveTime = troop.moveMaxTime = speed;
        }

        /// <summary>
        /// The attacker's next action: fight a defender next to it (when it may fight), else step
        /// down the route map, breaking through a wall, tower or gate (4) or moat (5) in the way.
        /// Waits (1) when no neighbour is nearer the target or a defender blocks a troop that may
        /// not fight.
        /// </summary>
        int attackerFindNextLocation(int x, int y, out int nextX, out int nextY, int facing, bool canFight)
        {
            nextX = x;
            nextY = y;
            if (canFight)
            {
                for (int i = 0; i < 8; i++)
                {
                    int d = (facing + i) % 8;
                    if (castleLayout.isDefender(x + dirc8X[d], y + dirc8Y[d]))
                    {
                        nextX = x + dirc8X[d];
                        nextY = y + dirc8Y[d];
                        return MOVE_ATTACK_TROOP;
                    }
                }
            }
            int best = attackerRouteMap[x][y];
            int bestDir = -1;
            for (int d = 0; d < 8; d++)
            {
                int nx = x + dirc8X_BARM[d], ny = y + dirc8Y_BARM[d];
                if (inGrid(nx, ny) && obstacleMap[nx][ny] != OBSTACLE_BLOCKED && attackerRouteMap[nx][ny] < best)
                {
                    best = attackerRouteMap[nx][ny];
                    bestDir = d;
                }
            }
            if (bestDir < 0)
                return MOVE_BLOCKED;
            nextX = x + dirc8X_BARM[bestDir];
            nextY = y + dirc8Y_BARM[bestDir];
            switch (obstacleMap[nextX][nextY])
            {
                case OBSTACLE_WOODEN:
                case OBSTACLE_STONE:
                    return MOVE_ATTACK_INFRASTRUCTURE;
                case OBSTACLE_MOAT:
                    return MOVE_ATTACK_MOAT;
            }
            if (castleLayout.isDefender(nextX, nextY))
                return canFight ? MOVE_ATTACK_TROOP : MOVE_BLOCKED;
            return MOVE_FREE;
        }

        /// <summary>
        /// A defender fights an attacker next to it (3); otherwise it holds (1) and its own kind
        /// of action decides what else it does.
        /// </summary>
        int defenderFindNextLocation(int x, int y, out int nextX, out int nextY, int facing)
        {
            for (int i = 0; i < 8; i++)
            {
                int d = (facing + i) % 8;
                if (castleLayout.isAttacker(x + dirc8X[d], y + dirc8Y[d]))
                {
                    nextX = x + dirc8X[d];
                    nextY = y + dirc8Y[d];
                    return MOVE_ATTACK_TROOP;
                }
            }
            nextX = x;
            nextY = y;
            return MOVE_BLOCKED;
        }

        /// <summary>
        /// Steps a defender to the walkable neighbour nearest the tile, if that is nearer than
        /// where it stands and no attacker is on it.
        /// </summary>
        bool stepDefenderToward(BattleTroop troop, int targetX, int targetY)
        {
            int best = (troop.xPos - targetX) * (troop.xPos - targetX) + (troop.yPos - targetY) * (troop.yPos - targetY);
            int bestDir = -1;
            for (int d = 0; d < 8; d++)
            {
                int nx = troop.xPos + dirc8X[d], ny = troop.yPos + dirc8Y[d];
                if (!inGrid(nx, ny) || obstacleMap_Defender[nx][ny] != 0 || castleLayout.isAttacker(nx, ny))
                    continue;
                int dist = (nx - targetX) * (nx - targetX) + (ny - targetY) * (ny - targetY);
                if (dist < best)
                {
                    best = dist;
                    bestDir = d;
                }
            }
            if (bestDir < 0)
                return false;
            moveTroop(troop, troop.xPos + dirc8X[bestDir], troop.yPos + dirc8Y[bestDir]);
            return true;
        }

        /// <summary>
        /// An aggressive defender goes for the nearest attacker within AD_SPREAD_MAX of its home,
        /// and walks back home when there is none.
        /// </summary>
        void findTargetForAggressiveDefender(BattleTroop troop)
        {
            BattleTroop target = nearestTroop(attackerList, troop.homeX, troop.homeY, AD_SPREAD_MAX);
            if (target != null)
            {
                troop.returningHome = false;
                stepDefenderToward(troop, target.xPos, target.yPos);
            }
            else if (troop.xPos != troop.homeX || troop.yPos != troop.homeY)
            {
                troop.returningHome = stepDefenderToward(troop, troop.homeX, troop.homeY);
            }
        }

        /// <summary>
        /// Knights and sally-forth troops follow the knights' map to the nearest attacker, which
        /// is rebuilt every KNIGHT_REBUILD_TIME ticks.
        /// </summary>
        void findKnightMoveTarget(BattleTroop troop)
        {
            if (knightMapType == 0 || TickValue - lastTickKnightRebuild >= KNIGHT_REBUILD_TIME)
                buildSallyForthMap();
            int best = knightRouteMap[troop.xPos][troop.yPos];
            int bestDir = -1;
            for (int d = 0; d < 8; d++)
            {
                int nx = troop.xPos + dirc8X[d], ny = troop.yPos + dirc8Y[d];
                if (inGrid(nx, ny) && obstacleMap_Defender[nx][ny] == 0 && !castleLayout.isAttacker(nx, ny) && knightRouteMap[nx][ny] < best)
                {
                    best = knightRouteMap[nx][ny];
                    bestDir = d;
                }
            }
            if (bestDir >= 0)
            {
                troop.knightTarget = -1;
                moveTroop(troop, troop.xPos + dirc8X[bestDir], troop.yPos + dirc8Y[bestDir]);
            }
        }

        /// <summary>
        /// Pikemen at full charge stop the attacker on the tile for a while.
        /// </summary>
        void blockTroop(int x, int y)
        {
            BattleTroop target = castleLayout.getTroopElement(x, y) as BattleTroop;
            if (target != null && !target.defender)
                target.blockedClock = DEFAULT_DAMAGE_RATE;
        }

        bool isInPillageZone(BattleTroop troop)
        {
            return Math.Abs(troop.xPos - 59) <= PILLAGE_ZONE_RADIUS && Math.Abs(troop.yPos - 59) <= PILLAGE_ZONE_RADIUS;
        }

        bool shouldLeaveMapFromPillage(BattleTroop troop)
        {
            return pillageLeaveTargetMap[troop.xPos][troop.yPos];
        }
        #endregion movement

        #region melee and deaths
        void attackTroop(BattleTroop troop, int x, int y)
        {
            troop.attackingEnemy = true;
            troop.otherX = x;
            troop.otherY = y;
            setFacing(troop, x, y);
            troop.moveTime = getMeleeDamageRate(troop.elementType);
            if (soundTracking)
            {
                bool metal = getMeleeDamageAmount(troop.elementType) >= 20f;
                (metal ? meleeMetalSounds : meleeLightSounds).Enqueue(TickValue);
            }
        }

        void attackIntrastructure(BattleTroop troop, int x, int y, bool moat)
        {
            troop.attackingIntrastructure = true;
            troop.attackingMoat = moat;
            troop.otherX = x;
            troop.otherY = y;
            setFacing(troop, x, y);
            troop.moveTime = getInfrastructureDamageRate(troop.elementType);
            if (soundTracking && !moat)
                (obstacleMap[x][y] == OBSTACLE_WOODEN ? infraWoodSounds : infraStoneSounds).Enqueue(TickValue);
        }

        /// <summary>
        /// Starts the death animation once; a troop already dying (hit again by a missile still in
        /// flight) is left as it is.
        /// </summary>
        void addDyingTroop(BattleTroop troop, bool arrowDeath, bool fireDeath)
        {
            if (troop.dying)
                return;
            troop.dying = true;
            troop.moving = false;
            troop.dyingArrowAttack = arrowDeath;
            troop.dyingOnFire = fireDeath;
            troop.animFrame = 0;
            troop.animClock = 0;
            dyingList.Add(troop);
            if (soundTracking)
            {
                if (fireDeath) troopDeathOnFireSounds.Enqueue(TickValue);
                else if (troop.elementType == 78) horseDieSounds.Enqueue(TickValue);
                else if (troop.elementType == 77) wolfDieSounds.Enqueue(TickValue);
                else if (troop.elementType == 94) catapultDieSounds.Enqueue(TickValue);
                else troopDeathSounds.Enqueue(TickValue);
            }
        }

        void attackerListRemove(BattleTroop troop)
        {
            attackerList.Remove(troop);
            troop.listRemoved = true;
        }

        void defenderListRemove(BattleTroop troop)
        {
            defenderList.Remove(troop);
            troop.listRemoved = true;
        }

        /// <summary>
        /// Takes a killed troop off the battle, recording a defender as destroyed (and a
        /// reinforcement in the losses) once.
        /// </summary>
        void killTroop(BattleTroop troop, bool arrowDeath, bool fireDeath)
        {
            if (troop.defender)
            {
                defenderListRemove(troop);
                if (!castleElementsDestroyed.Contains(troop.elementID))
                {
                    castleElementsDestroyed.Add(troop.elementID);
                    if (troop.elementType == 78 || troop.elementID >= baseSallyForthElemID)
                        castleElementsDestroyedNOT.Add(troop.elementID);
                    if (troop.reinforcement)
                    {
                        if (troop.elementType == 70) numReinforcementPeasantsKilled++;
                        else if (troop.elementType == 71) numReinforcementSwordsmenKilled++;
                        else if (troop.elementType == 72) numReinforcementArchersKilled++;
                        else if (troop.elementType == 73) numReinforcementPikemenKilled++;
                    }
                }
            }
            else
            {
                attackerListRemove(troop);
                captainsList.Remove(troop);
            }
            castleLayout.removeTroop(troop.xPos, troop.yPos, troop.elementID);
            addDyingTroop(troop, arrowDeath, fireDeath);
        }

        /// <summary>
        /// Counts a destroyed piece once, by its footprint, and takes it off the building lists;
        /// false when it was already destroyed.
        /// </summary>
        bool destroyInfrastructure(CastleElement element)
        {
            if (castleElementsDestroyed.Contains(element.elementID))
                return false;
            int unused = 0;
            numCastleInfrastructureDestroyed += Math.Max(1, CastlesCommon.getElementSize(element.elementType, ref unused, ref unused));
            castleElementsDestroyed.Add(element.elementID);
            BattleBuilding building = element as BattleBuilding;
            buildingsList.Remove(building);
            turretList.Remove(building);
            ballistaList.Remove(building);
            bombardList.Remove(building);
            if (soundTracking)
                buildingDestroyedSFX(element.elementType);
            return true;
        }
        #endregion melee and deaths

        #region arrows and missiles
        // The live troop from the list nearest the tile within range, or null.
        BattleTroop nearestTroop(List<BattleTroop> troops, int x, int y, int range)
        {
            BattleTroop nearest = null;
            int best = range * range + 1;
            foreach (BattleTroop troop in troops)
            {
                if (troop.dying || troop.elementType == 75)
                    continue;
                int dist = (troop.xPos - x) * (troop.xPos - x) + (troop.yPos - y) * (troop.yPos - y);
                if (dist < best)
                {
                    best = dist;
                    nearest = troop;
                }
            }
            return nearest;
        }

        // Fires an arrow (or a ballista bolt) from the tile at the troop.
        BattleArrow fireArrow(int fromX, int fromY, BattleTroop target, bool defender, bool bolt)
        {
            BattleArrow arrow = new BattleArrow();
            arrow.ID = arrowID++;
            arrow.startX = fromX;
            arrow.startY = fromY;
            arrow.arrowTargetTroop = target;
            arrow.defender = defender;
            arrow.bolt = bolt;
            arrow.initArrow(this);
            arrowList.Add(arrow);
            target.numArrowsTargettedAt++;
            if (soundTracking)
                (bolt ? ballistaBoltSounds : arrowSounds).Enqueue(TickValue);
            return arrow;
        }

        bool archerShoots(BattleTroop archer, List<BattleTroop> enemies, int range)
        {
            BattleTroop target = nearestTroop(enemies, archer.xPos, archer.yPos, range);
            if (target == null)
                return false;
            archer.arrow = fireArrow(archer.xPos, archer.yPos, target, archer.defender, false);
            archer.shootingArrow = true;
            archer.animFrame = 0;
            archer.moveTime = DEFAULT_DAMAGE_RATE;
            setFacing(archer, target.xPos, target.yPos);
            return true;
        }

        /// <summary>
        /// Defending archers shoot the nearest attacker in range; standing on a tower adds range.
        /// </summary>
        bool findDefendingArcherMissileTarget(BattleTroop archer)
        {
            int type = castleLayout.map[archer.xPos, archer.yPos];
            bool onTower = (type >= CastlesCommon.CASTLE_PIECE_STONE_TOWER1 && type <= CastlesCommon.CASTLE_PIECE_WOOD_TOWER10);
            return archerShoots(archer, attackerList, onTower ? TOWER_ARCHER_RANGE : ARCHER_RANGE);
        }

        bool findAttackingArcherMissileTarget(BattleTroop archer)
        {
            return archerShoots(archer, defenderList, ARCHER_RANGE);
        }

        /// <summary>
        /// Keep turret i (one at each corner of the keep) shoots the nearest attacker in range.
        /// </summary>
        bool findTurretMissileTarget(int turretID)
        {
            int x = turretID == 1 || turretID == 2 ? 61 : 56;
            int y = turretID >= 2 ? 61 : 56;
            BattleTroop target = nearestTroop(attackerList, x, y, TURRET_RANGE);
            if (target == null)
                return false;
            BattleArrow arrow = fireArrow(x, y, target, true, false);
            arrow.turretArrow = true;
            arrow.turretFullHeight = getRealTurretHeight(turretID, keepType - 1);
            arrow.turrentCollapsedHeight = getTurretHeight(turretID, keepType - 1, true);
            return true;
        }

        bool findTurretBuildingTarget(BattleBuilding turret)
        {
            BattleTroop target = nearestTroop(attackerList, turret.xPos, turret.yPos, TURRET_RANGE);
            if (target == null)
                return false;
            fireArrow(turret.xPos, turret.yPos, target, true, false).turretArrow = true;
            turret.facing = get_16_facing(turret.xPos, turret.yPos, target.xPos, target.yPos);
            return true;
        }

        void runBallista(BattleBuilding ballista)
        {
            if (--ballista.turretClock > 0)
                return;
            BattleTroop target = nearestTroop(attackerList, ballista.xPos, ballista.yPos, BALLISTA_RANGE);
            if (target == null)
            {
                ballista.turretClock = 6;
                return;
            }
            fireArrow(ballista.xPos, ballista.yPos, target, true, true);
            ballista.facing = get_16_facing(ballista.xPos, ballista.yPos, target.xPos, target.yPos);
            ballista.animating = true;
            ballista.animFrame = 0;
            ballista.turretClock = BALLISTA_FIRE_RATE;
            totalBallistaBoltsFired++;
        }

        /// <summary>
        /// A bombard fires at the nearest attacker between its minimum and full range.
        /// </summary>
        void runBombard(BattleBuilding bombard)
        {
            if (--bombard.turretClock > 0)
                return;
            List<BombardTarget> targets = new List<BombardTarget>();
            foreach (BattleTroop troop in attackerList)
            {
                int dist = (troop.xPos - bombard.xPos) * (troop.xPos - bombard.xPos) + (troop.yPos - bombard.yPos) * (troop.yPos - bombard.yPos);
                if (!troop.dying && dist >= BOMBARD_MIN_RANGE * BOMBARD_MIN_RANGE && dist <= BOMBARD_RANGE * BOMBARD_RANGE)
                    targets.Add(new BombardTarget { troop = troop, dist = dist });
            }
            if (targets.Count == 0)
            {
                bombard.turretClock = 6;
                return;
            }
            targets.Sort(compareBombardTargets);
            RockMissile rock = startMissileMotion(bombard.xPos, bombard.yPos, targets[0].troop.xPos, targets[0].troop.yPos, false);
            rock.bombard = true;
            bombard.turretClock = BOMBARD_FIRE_RATE;
        }

        void catapultLaunchAttack(BattleTroop catapult)
        {
            startMissileMotion(catapult.xPos, catapult.yPos, catapult.otherX, catapult.otherY, false);
        }

        /// <summary>
        /// Launches a rock at the tile; it leaves after its firing delay and flies at a fixed
        /// ground speed on an arc set by the launch angle.
        /// </summary>
        RockMissile startMissileMotion(int fromX, int fromY, int toX, int toY, bool volley)
        {
            RockMissile rock = new RockMissile();
            rock.ID = rockID++;
            rock.startX = fromX;
            rock.startY = fromY;
            rock.targX = Math.Max(0, Math.Min(117, toX));
            rock.targY = Math.Max(0, Math.Min(117, toY));
            rock.journeyLength = Math.Sqrt((rock.targX - fromX) * (rock.targX - fromX) + (rock.targY - fromY) * (rock.targY - fromY));
            rock.hVelocity = MISSILE_TILES_PER_TICK;
            rock.vVelocity = rock.journeyLength * Math.Tan(MISSILE_LAUNCH_ANGLE * DEG2RAD);
            rock.height = MISSILE_START_HEIGHT;
            rock.isFromVolley = volley;
            rocksList.Add(rock);
            if (soundTracking)
                rockFiredSounds.Enqueue(TickValue);
            return rock;
        }

        /// <summary>
        /// Moves the rock along its arc; true when it lands.
        /// </summary>
        bool moveMissile(RockMissile rock)
        {
            if (rock.firingDelay > 0)
            {
                rock.firingDelay--;
                return false;
            }
            rock.distTravelled += rock.hVelocity;
            double done = rock.journeyLength <= 0 ? 1 : Math.Min(1, rock.distTravelled / rock.journeyLength);
            double angle = (rock.bombard ? BOMBARD_MISSILE_LAUNCH_ANGLE : MISSILE_LAUNCH_ANGLE) * DEG2RAD;
            rock.height = MISSILE_START_HEIGHT * (1 - done) + rock.journeyLength * Math.Tan(angle) * done * (1 - done);
            return done >= 1;
        }

        /// <summary>
        /// A rock hurts the troop on the tile; true when it kills it.
        /// </summary>
        bool missileDamageTroop(int x, int y, int damage)
        {
            BattleTroop troop = castleLayout.getTroopElement(x, y) as BattleTroop;
            if (troop == null)
                return false;
            troop.damage += damage;
            if (troop.damage < getUnitMaxDamage(troop.elementType))
                return false;
            killTroop(troop, false, false);
            return true;
        }

        /// <summary>
        /// A bombard shell hurts every attacker on the tile, each once per shell; true when it
        /// kills any.
        /// </summary>
        bool missileDamageTroopBombard(int x, int y)
        {
            bool killed = false;
            List<CastleElement> troops = castleLayout.troopMap[x, y];
            if (troops == null)
                return false;
            foreach (CastleElement element in troops.ToArray())
            {
                BattleTroop troop = element as BattleTroop;
                if (troop == null || troop.defender || bombardTargetsHit.Contains(troop.elementID))
                    continue;
                bombardTargetsHit.Add(troop.elementID);
                troop.damage += worldData.Castle_Catapult_UnitDamage;
                if (troop.damage >= getUnitMaxDamage(troop.elementType))
                {
                    killTroop(troop, false, false);
                    killed = true;
                }
            }
            return killed;
        }

        /// <summary>
        /// A rock hurts the piece on the tile (hit tells whether there was one); true when it
        /// destroys it.
        /// </summary>
        bool missileDamageInfrastructure(int x, int y, int damage, out bool hit, bool fromVolley)
        {
            hit = false;
            CastleElement element;
            float total = castleLayout.damageElement(x, y, out element,
                CARDS_adjustDamageToDoToInfrastructure(castleLayout.getElementType(x, y), damage), true);
            if (total < 0f || element == null)
                return false;
            hit = true;
            return total >= getInfrastructureMaxDamage(element.elementType, defenderResearchData.defences) && destroyInfrastructure(element);
        }
        #endregion arrows and missiles

        #region oil and fire
        /// <summary>
        /// An oil pot pours once an attacker comes into its scan area, hurting every attacker there
        /// and setting the ground alight; true once the pour is over and the pot is spent.
        /// </summary>
        bool runOilPotCheck(BattleTroop pot)
        {
            if (pot.pouring)
                return --pot.moveTime <= 0;
            bool found = false;
            for (int i = 0; i < oilScanArea.Length && !found; i += 2)
                found = castleLayout.isAttacker(pot.xPos + oilScanArea[i], pot.yPos + oilScanArea[i + 1]);
            if (!found)
                return false;
            for (int i = 0; i < oilScanArea.Length; i += 2)
            {
                int x = pot.xPos + oilScanArea[i], y = pot.yPos + oilScanArea[i + 1];
                if (!inGrid(x, y))
                    continue;
                startFire(x, y);
                List<CastleElement> troops = castleLayout.troopMap[x, y];
                if (troops == null)
                    continue;
                foreach (CastleElement element in troops.ToArray())
                {
                    BattleTroop troop = element as BattleTroop;
                    if (troop == null || troop.defender)
                        continue;
                    troop.damage += OIL_DAMAGE;
                    if (troop.damage >= getUnitMaxDamage(troop.elementType))
                        killTroop(troop, false, true);
                }
            }
            pot.pouring = true;
            pot.animFrame = 0;
            pot.moveTime = DEFAULT_DAMAGE_RATE;
            totalOilPoured++;
            if (soundTracking)
                oilPotSounds.Enqueue(TickValue);
            return false;
        }

        void startFire(int x, int y)
        {
            if (fireMap[x, y] != null)
                return;
            BattleFire fire = new BattleFire();
            fire.xPos = x;
            fire.yPos = y;
            fire.maxLoops = DEFAULT_FIRE_LOOPS;
            fire.randValue = combatRand.Next(4);
            fireMap[x, y] = fire;
            fireList.Add(fire);
        }

        /// <summary>
        /// Animates the fires and puts each out after maxLoops runs of its animation.
        /// </summary>
        void updateFire()
        {
            List<BattleFire> burntOut = null;
            foreach (BattleFire fire in fireList)
            {
                if (++fire.animClock < ANIM_SPEED)
                    continue;
                fire.animClock = 0;
                if (++fire.animFrame < FIRE_FRAMES)
                    continue;
                fire.animFrame = 0;
                if (++fire.state >= fire.maxLoops)
                    (burntOut ??= new List<BattleFire>()).Add(fire);
            }
            if (burntOut == null)
                return;
            foreach (BattleFire fire in burntOut)
            {
                fireList.Remove(fire);
                fireMap[fire.xPos, fire.yPos] = null;
            }
        }

        /// <summary>
        /// Burns a troop standing in fire; true when the burn kills it.
        /// </summary>
        bool fireDamage(BattleTroop troop)
        {
            if (fireMap[troop.xPos, troop.yPos] == null)
                return false;
            troop.damage += FIRE_DAMAGE;
            return troop.damage >= getUnitMaxDamage(troop.elementType);
        }
        #endregion oil and fire

        #region reinforcements
        // Places a new troop for this battle, with an id from the sally-forth range.
        BattleTroop addBattleTroop(int elementType, int x, int y, bool defender)
        {
            BattleTroop troop = new BattleTroop();
            troop.defender = defender;
            troop.elementType = (byte)elementType;
            troop.elementID = sallyForthElemID++;
            troop.homeX = troop.xPos = (byte)x;
            troop.homeY = troop.yPos = (byte)y;
            troop.aggressiveDefender = defender;
            (defender ? defenderList : attackerList).Add(troop);
            castleLayout.addElements(new List<CastleElement> { troop });
            newElementsCreated = true;
            return troop;
        }

        /// <summary>
        /// While the tunnel stands and has charge left, a tunnellor comes out of it every 30
        /// ticks; true when one does.
        /// </summary>
        bool updateTunnellors()
        {
            if (tunnelMode == 0 || tunnelBuilding == null)
                return false;
            if (castleElementsDestroyed.Contains(tunnelBuilding.elementID) || tunnelLeft <= 0)
            {
                tunnelMode = 0;
                return false;
            }
            if (--tunnelCount > 0)
                return false;
            tunnelCount = 30;
            addBattleTroop(CastlesCommon.CASTLE_UNIT_DEFENDER_PEASANT, tunnelBuilding.xPos, tunnelBuilding.yPos, true).tunnellor = true;
            tunnelBuilding.visible = true;
            tunnelLeft--;
            return true;
        }

        /// <summary>
        /// With the sally forth card the keep sends out knights, swordsmen and pikemen
        /// (sallyForthData, by keep level) once attackers come near.
        /// </summary>
        void initSallyForth()
        {
            sallyForthSize = cardInPlay(defenderResearchData, CardTypes.CARDTYPE_SALLY_FORTH) ? Math.Min(keepType, 10) : 0;
            sallyForthMode = sallyForthSize > 0 ? 1 : 0;
            sallyForthStep = 0;
            sallyForthClock = 0;
        }

        bool updateSallyForth()
        {
            if (sallyForthMode != 1 || nearestTroop(attackerList, 59, 59, SALLY_FORTH_TRIGGER_RANGE) == null)
                return false;
            int[] types = { CastlesCommon.CASTLE_UNIT_DEFENDER_KNIGHT, CastlesCommon.CASTLE_UNIT_DEFENDER_SWORDSMAN, CastlesCommon.CASTLE_UNIT_DEFENDER_PIKEMAN };
            for (int kind = 0; kind < 3; kind++)
                for (int n = 0; n < sallyForthData[sallyForthSize * 3 + kind]; n++, sallyForthStep++)
                    addBattleTroop(types[kind], 55 + sallyForthStep % 8, 62, true);
            sallyForthMode = 2;
            return true;
        }

        /// <summary>
        /// With the surprise attack card, fresh attackers arrive at the bottom edge after
        /// SURPRISE_ATTACK_DELAY ticks.
        /// </summary>
        void initSurpriseAttack()
        {
            surpriseAttackSize = cardInPlay(attackerResearchData, CardTypes.CARDTYPE_SURPRISE_ATTACK) ? SURPRISE_ATTACK_SIZE : 0;
            surpriseAttackMode = surpriseAttackSize > 0 ? 1 : 0;
            surpriseAttackClock = SURPRISE_ATTACK_DELAY;
            SurpriseAttackInPlay = surpriseAttackMode == 1;
            SurpriseAttackPlayed = false;
        }

        bool updateSurpriseAttack()
        {
            if (surpriseAttackMode != 1 || --surpriseAttackClock > 0)
                return false;
            for (int n = 0; n < surpriseAttackSize; n++)
                addBattleTroop(CastlesCommon.CASTLE_UNIT_ATTACKER_SWORDSMAN, 54 + n, 117, false);
            surpriseAttackMode = 2;
            SurpriseAttackInPlay = false;
            SurpriseAttackPlayed = true;
            return true;
        }

        /// <summary>
        /// With the last stand card, swordsmen come out of the keep once few defenders are left.
        /// </summary>
        void initLastStand()
        {
            lastStandSize = cardInPlay(defenderResearchData, CardTypes.CARDTYPE_LAST_STAND) ? LAST_STAND_SIZE : 0;
            lastStandMode = lastStandSize > 0 ? 1 : 0;
            lastStandClock = 0;
            LastStandInPlay = lastStandMode == 1;
            LastStandPlayed = false;
        }

        bool updateLastStand()
        {
            if (lastStandMode != 1 || defenderList.Count > LAST_STAND_TRIGGER)
                return false;
            for (int n = 0; n < lastStandSize; n++)
                addBattleTroop(CastlesCommon.CASTLE_UNIT_DEFENDER_SWORDSMAN, 56 + n, 58, true);
            lastStandMode = 2;
            LastStandInPlay = false;
            LastStandPlayed = true;
            return true;
        }
        #endregion reinforcements
    }
}
