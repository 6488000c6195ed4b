/*
 * Advances a castle battle by one tick and reports whether anything changed. moveTroops runs in a
 * fixed order. It first steps dying animations, then attackers, then defenders. After that come
 * the turret clocks and defensive buildings, spent oil pots, captain abilities, arrows in flight,
 * rocks, building animations and the end-of-battle and pillage checks. Last come the tunnelling
 * and sally-forth updates, and the layout is rebuilt if any infrastructure fell. All of these
 * steps share the partial class's lists and grid. Troops and missiles to be dropped are collected
 * in lazily created local lists and removed after each foreach, so no list is changed while it is
 * being iterated.
 */
using System;
using System.Collections.Generic;

namespace CommonTypes
{
	public partial class CastleCombat
	{
		/// <summary>
		/// Returns true if infrastructure was destroyed (after rebuilding the layout and maps) or
		/// if any troop, missile or ability changed the battle this tick. Returns false otherwise.
		/// </summary>
		public bool moveTroops()
		{
			// Set by melee or rock destruction of castle pieces. At the end it triggers the
			// layout, obstacle map and route map rebuild.
			bool infrastructureDestroyed = false;
			bool anythingChanged = false;
			// Created only when the first death animation finishes, so quiet ticks allocate
			// nothing.
			List<BattleTroop> finishedDying = null;
			// Dying troops step one frame every two ticks and are dropped once their death
			// animation finishes. Fire deaths play to frame 47, other deaths to frame 40.
			foreach (BattleTroop battleTroop in this.dyingList)
			{
				battleTroop.animClock++;
				if (battleTroop.animClock >= 2)
				{
					battleTroop.animClock = 0;
					battleTroop.animFrame++;
					if (battleTroop.dyingOnFire)
					{
						if (battleTroop.animFrame >= 47)
						{
							if (finishedDying == null)
							{
								finishedDying = new List<BattleTroop>();
							}
							finishedDying.Add(battleTroop);
						}
					}
					else if (battleTroop.animFrame >= 40)
					{
						if (finishedDying == null)
						{
							finishedDying = new List<BattleTroop>();
						}
						finishedDying.Add(battleTroop);
					}
				}
			}
			// Removal happens after the loop because removing from dyingList inside its own
			// foreach would invalidate the enumerator.
			if (finishedDying != null)
			{
				foreach (BattleTroop finishedTroop in finishedDying)
				{
					this.dyingList.Remove(finishedTroop);
				}
			}
			// Attacker bounds are recomputed every 8 ticks, or immediately while attackerMaxY is
			// still negative because no bounds exist yet. The outer box starts inverted (min 118,
			// max 0) so the first attacker sets it. The inner box starts at the full field and
			// only shrinks toward the centre.
			bool recomputeAttackerBounds = false;
			if (this.attackerMaxY < 0 || this.TickValue % 8 == 0)
			{
				this.attackerMinX = 118;
				this.attackerMinY = 118;
				this.attackerMaxX = 0;
				this.attackerMaxY = 0;
				this.attackerInnerBoxMinX = 0;
				this.attackerInnerBoxMinY = 0;
				this.attackerInnerBoxMaxX = 118;
				this.attackerInnerBoxMaxY = 118;
				recomputeAttackerBounds = true;
			}
			List<BattleTroop> attackersToRemove = null;
			bool nonCatapultAttackerLeft = false;
			bool knightAmongAttackers = false;
			bool centreReached = false;
			bool firesBurning = false;
			if (this.fireList.Count > 0)
			{
				firesBurning = true;
			}
			foreach (BattleTroop attacker in this.attackerList)
			{
				if (firesBurning && this.fireDamage(attacker))
				{
					this.addDyingTroop(attacker, false, true);
					if (attackersToRemove == null)
					{
						attackersToRemove = new List<BattleTroop>();
					}
					attackersToRemove.Add(attacker);
					anythingChanged = true;
				}
				else
				{
					if (recomputeAttackerBounds)
					{
						if (attacker.xPos < this.attackerMinX)
						{
							this.attackerMinX = attacker.xPos;
						}
						if (attacker.yPos < this.attackerMinY)
						{
							this.attackerMinY = attacker.yPos;
						}
						if (attacker.xPos > this.attackerMaxX)
						{
							this.attackerMaxX = attacker.xPos;
						}
						if (attacker.yPos > this.attackerMaxY)
						{
							this.attackerMaxY = attacker.yPos;
						}
						// The map centre is (59,59). Each attacker narrows the inner box on its
						// dominant axis only, and ties go to the Y branch. Example: an attacker at
						// (70,62) has offsets 11 and 3, so it lowers attackerInnerBoxMaxX to at
						// most 70. An attacker within 3 tiles of the centre on its dominant axis
						// sets that side to the opposite extreme (MaxX 0 or MinX 118).
						int centreOffsetX = attacker.xPos - 59;
						int centreOffsetY = attacker.yPos - 59;
						if (Math.Abs(centreOffsetX) > Math.Abs(centreOffsetY))
						{
							if (centreOffsetX >= 0)
							{
								if (centreOffsetX < 3)
								{
									this.attackerInnerBoxMaxX = 0;
								}
								else if (attacker.xPos < this.attackerInnerBoxMaxX)
								{
									this.attackerInnerBoxMaxX = attacker.xPos;
								}
							}
							else if (centreOffsetX > -3)
							{
								this.attackerInnerBoxMinX = 118;
							}
							else if (attacker.xPos > this.attackerInnerBoxMinX)
							{
								this.attackerInnerBoxMinX = attacker.xPos;
							}
						}
						else if (centreOffsetY >= 0)
						{
							if (centreOffsetY < 3)
							{
								this.attackerInnerBoxMaxY = 0;
							}
							else if (attacker.yPos < this.attackerInnerBoxMaxY)
							{
								this.attackerInnerBoxMaxY = attacker.yPos;
							}
						}
						else if (centreOffsetY > -3)
						{
							this.attackerInnerBoxMinY = 118;
						}
						else if (attacker.yPos > this.attackerInnerBoxMinY)
						{
							this.attackerInnerBoxMinY = attacker.yPos;
						}
					}
					// Any surviving attacker that is not a catapult keeps the battle going. If
					// none is seen this tick, the end check below gives the defenders the win.
					// Attackers killed by fire above never reach this line.
					if (attacker.elementType != CastlesCommon.CASTLE_UNIT_ATTACKER_CATAPULT)
					{
						nonCatapultAttackerLeft = true;
					}
					bool pillageZoneCounted = false;
					// In pillage mode 0, each attacker inside the pillage zone runs pillageClock
					// down by one per tick. In mode 1, an attacker that shouldLeaveMapFromPillage
					// accepts is moved to attackersOffMapList and removed like a dead troop, but
					// it has already counted as a non-catapult survivor for this tick.
					if (this.pillageBattle)
					{
						if (this.pillageBattleMode == 0)
						{
							if (this.isInPillageZone(attacker))
							{
								pillageZoneCounted = true;
								this.pillageClock--;
								if (this.reportClock > 0)
								{
									this.reportClock--;
								}
							}
						}
						else if (this.pillageBattleMode == 1 && this.shouldLeaveMapFromPillage(attacker))
						{
							this.attackersOffMapList.Add(attacker);
							if (attackersToRemove == null)
							{
								attackersToRemove = new List<BattleTroop>();
							}
							attackersToRemove.Add(attacker);
							anythingChanged = true;
							continue;
						}
					}
					// pillageZoneCounted stops the same attacker from decrementing reportClock
					// twice in one tick when the mode 0 branch has already done it.
					if (!pillageZoneCounted && this.reportClock > 0 && this.isInPillageZone(attacker))
					{
						this.reportClock--;
					}
					byte elementType = attacker.elementType;
					// The flag uses the type constant exactly as shown. It decides at the end
					// whether the sally-forth map is rebuilt after infrastructure is lost.
					if (elementType == CastlesCommon.CASTLE_UNIT_DEFENDER_KNIGHT)
					{
						knightAmongAttackers = true;
					}
					if (attacker.moveTimeDelay > 0)
					{
						attacker.moveTimeDelay--;
					}
					if (attacker.captainsBonusDamageClock > 0)
					{
						attacker.captainsBonusDamageClock--;
					}
					if (attacker.captainsHealAnimClock > 0)
					{
						attacker.captainsHealAnimClock--;
						// Rally-cry healing is applied every 10 ticks while the heal clock is still
						// running. Type 101 heals by max/10 per pulse, others by max/20. Damage is
						// clamped at 0.
						if (this.TickValue % 10 == 0 && attacker.captainsHealAnimClock > 0 && attacker.damage > 0f)
						{
							if (attacker.elementType == CastlesCommon.CASTLE_UNIT_CAPTAIN_RALLYING_CRY)
							{
								// getUnitMaxDamage returns an int, so each pulse heals a truncated
								// amount. For example, a max of 45 heals 4 per pulse at /10 and 2
								// per pulse at /20.
								attacker.damage -= this.getUnitMaxDamage(attacker.elementType) / 10;
							}
							else
							{
								attacker.damage -= this.getUnitMaxDamage(attacker.elementType) / 20;
							}
							if (attacker.damage < 0f)
							{
								attacker.damage = 0f;
							}
						}
					}
					// Only the first attacker to stand on a statue or chest is recorded, because
					// battleTreasureCastlePieceHit stays negative until set here. Setting
					// battleEnded ends the battle, but the rest of this tick still runs.
					if (this.treasureList.Count > 0 && this.battleTreasureCastlePieceHit < 0L)
					{
						int pieceUnderTroop = this.castleLayout.map[attacker.xPos, attacker.yPos];
						if (pieceUnderTroop == CastlesCommon.CASTLE_PIECE_STATUE || pieceUnderTroop == CastlesCommon.CASTLE_PIECE_CHEST)
						{
							this.battleEnded = true;
							this.battleTreasureCastlePieceHit = this.castleLayout.elemMap[attacker.xPos, attacker.yPos];
							this.battleTreasureCastlePieceHitType = pieceUnderTroop;
						}
					}
					// The pit stun clock counts down only while the troop is standing still.
					if (!attacker.moving && attacker.onPitClock > 0)
					{
						attacker.onPitClock--;
					}
					// A rotating attacker whose turn is not finished (rotateTroop returned false)
					// does nothing else this tick: no animation, movement or attack.
					if (attacker.facingClock != 0 && !this.rotateTroop(attacker))
					{
						continue;
					}
					// The walk animation advances one frame every 2 ticks.
					attacker.animClock--;
					if (attacker.animClock <= 0)
					{
						attacker.animClock = 2;
						attacker.animFrame++;
					}
					if (this.pitList.Count > 0)
					{
						// Pits are tested once per step, when a moving troop's moveTime is exactly
						// 6, or when a stunned troop's pit clock has run out. A pit triggers if it
						// matches the element under the troop and is either still closed or open
						// but before its endingTick.
						if ((attacker.moving && attacker.moveTime == 6) || (attacker.onPit && attacker.onPitClock == 0 && !attacker.moving))
						{
							attacker.onPit = false;
							if (attacker.blockedClock > 0)
							{
								// A blocked troop's animation restarts from frame 0 when it is
								// checked for pits.
								attacker.animFrame = 0;
							}
							long elementIdUnderTroop = this.castleLayout.elemMap[attacker.xPos, attacker.yPos];
							if (elementIdUnderTroop > 0L)
							{
								foreach (BattleBuilding pit in this.pitList)
								{
									if (pit.elementID == elementIdUnderTroop && pit.elementType == CastlesCommon.CASTLE_PIECE_PIT && (!pit.openPit || this.TickValue < pit.endingTick))
									{
										// Each trigger adds the world's pit damage and stuns the
										// troop for 30 ticks.
										attacker.damage += this.worldData.Castle_Pit_Damage;
										attacker.onPit = true;
										attacker.onPitClock = 30;
										if (this.soundTracking)
										{
											this.pitsOpenSounds.Enqueue(this.TickValue);
										}
										int maxDamage = this.getUnitMaxDamage(attacker.elementType);
										if (attacker.damage >= maxDamage)
										{
											this.addDyingTroop(attacker, false, false);
											if (attackersToRemove == null)
											{
												attackersToRemove = new List<BattleTroop>();
											}
											attackersToRemove.Add(attacker);
											// moveTime 10000 marks this attacker as killed by the
											// pit, so the check after the pit loop can skip the
											// rest of its processing.
											attacker.moveTime = 10000;
											anythingChanged = true;
										}
										// A nonzero endingTick means the pit was already opened by
										// an earlier troop. Later troops only take damage and do
										// not reset the timer.
										if (pit.endingTick != 0L)
										{
											break;
										}
										// The first trigger opens the pit for CARD_reusePit(150)
										// ticks, which may be adjusted by a card. It also restarts
										// the pit's animation and sets the pit's damage to half of
										// castleHPS_Pit.
										int pitOpenTicks = this.CARD_reusePit(150);
										pit.endingTick = this.TickValue + pitOpenTicks;
										pit.openPit = true;
										pit.animating = true;
										pit.visible = true;
										pit.animFrame = 0;
										pit.damage = this.worldData.castleHPS_Pit / 2;
										this.totalTrapsOpened++;
										break;
									}
								}
								if (attacker.moveTime == 10000)
								{
									continue;
								}
							}
						}
					}
					if (attacker.moveTime > 0)
					{
						// While blocked and not moving, the blocked clock counts down instead of
						// moveTime, so the troop's current action is paused.
						if (attacker.blockedClock > 0 && !attacker.moving)
						{
							attacker.blockedClock--;
						}
						else
						{
							attacker.moveTime--;
							// A troop shooting an arrow or throwing a rock is busy for its whole
							// moveTime. It only clears the flag and continues once moveTime
							// reaches 0.
							if (attacker.shootingArrow)
							{
								if (attacker.moveTime != 0)
								{
									continue;
								}
								attacker.shootingArrow = false;
								attacker.arrow = null;
							}
							if (attacker.firingRock)
							{
								if (attacker.moveTime != 0)
								{
									continue;
								}
								attacker.firingRock = false;
							}
							// One infrastructure hit lands each time moveTime reaches 0. Example:
							// a swordsman with base melee 10, under battle cry, hitting a wood
							// wall does 10 × 50 × 1.5 = 750 before the card adjustment.
							if (attacker.attackingIntrastructure && attacker.moveTime == 0)
							{
								if (this.stopAllFighting)
								{
									attacker.attackingIntrastructure = false;
									attacker.attackingMoat = false;
								}
								else
								{
									CastleElement targetElement = null;
									float damageToDo = this.getMeleeDamageAmount(attacker.elementType);
									if (attacker.captainsBonusDamageClock > 0)
									{
										damageToDo *= 50f;
									}
									int targetElementType = this.castleLayout.getElementType(attacker.otherX, attacker.otherY);
									if (attacker.elementType == CastlesCommon.CASTLE_UNIT_ATTACKER_PIKEMAN)
									{
										switch (targetElementType)
										{
										case CastlesCommon.CASTLE_PIECE_WOOD_TOWER1:
										case CastlesCommon.CASTLE_PIECE_WOOD_WALL:
										case CastlesCommon.CASTLE_PIECE_WOOD_GATE_HOUSE_NS:
										case CastlesCommon.CASTLE_PIECE_WOOD_GATE_HOUSE_EW:
											damageToDo *= 2f;
											break;
										}
									}
									else if (attacker.elementType == CastlesCommon.CASTLE_UNIT_ATTACKER_SWORDSMAN)
									{
										switch (targetElementType)
										{
										case CastlesCommon.CASTLE_PIECE_WOOD_TOWER1:
										case CastlesCommon.CASTLE_PIECE_WOOD_WALL:
										case CastlesCommon.CASTLE_PIECE_WOOD_GATE_HOUSE_NS:
										case CastlesCommon.CASTLE_PIECE_WOOD_GATE_HOUSE_EW:
											damageToDo *= 1.5f;
											break;
										}
									}
									damageToDo = this.CARDS_adjustDamageToDoToInfrastructure(targetElementType, damageToDo);
									// The returned value is compared with the element's maximum
									// below. A negative value or a null element means there was
									// nothing to hit, so the attacker stops.
									float elementDamage = this.castleLayout.damageElement(attacker.otherX, attacker.otherY, out targetElement, damageToDo, false);
									if (elementDamage < 0f || targetElement == null)
									{
										attacker.attackingIntrastructure = false;
										attacker.attackingMoat = false;
									}
									else
									{
										int infrastructureMaxDamage = this.getInfrastructureMaxDamage(targetElement.elementType, this.defenderResearchData.defences);
										if (elementDamage >= infrastructureMaxDamage)
										{
											// castleElementsDestroyed keeps an element from being
											// counted twice when several attackers finish it in
											// the same tick. The counter adds the element's size,
											// with a minimum of 1, and the element is dropped from
											// all four building lists.
											if (!this.castleElementsDestroyed.Contains(targetElement.elementID))
											{
												int unusedPosition = 0;
												// The same variable is passed for both ref position
												// arguments because only the returned size is used.
												int elementSize = CastlesCommon.getElementSize(targetElement.elementType, ref unusedPosition, ref unusedPosition);
												if (elementSize < 1)
												{
													elementSize = 1;
												}
												this.numCastleInfrastructureDestroyed += elementSize;
												this.castleElementsDestroyed.Add(targetElement.elementID);
												this.buildingsList.Remove((BattleBuilding)targetElement);
												this.turretList.Remove((BattleBuilding)targetElement);
												this.ballistaList.Remove((BattleBuilding)targetElement);
												this.bombardList.Remove((BattleBuilding)targetElement);
												infrastructureDestroyed = true;
												if (this.soundTracking)
												{
													this.buildingDestroyedSFX(targetElement.elementType);
												}
											}
											attacker.attackingIntrastructure = false;
											attacker.attackingMoat = false;
										}
										else if (this.pillageBattleMode == 1)
										{
											// In pillage mode 1 there is a 50% chance per hit that
											// the attacker keeps hitting. Otherwise it gives up
											// the target and goes back to pathing.
											int retreatRoll = this.combatRand.Next(100);
											if (retreatRoll < 50)
											{
												attacker.moveTime = this.getInfrastructureDamageRate(attacker.elementType);
											}
											else
											{
												attacker.attackingIntrastructure = false;
												attacker.attackingMoat = false;
											}
										}
										else
										{
											attacker.moveTime = this.getInfrastructureDamageRate(attacker.elementType);
										}
									}
								}
							}
							// Melee against a defender follows the same pattern. The defender must
							// still stand at (otherX, otherY), and damage lands only when moveTime
							// reaches 0.
							if (attacker.attackingEnemy && attacker.moveTime == 0)
							{
								if (this.stopAllFighting)
								{
									attacker.attackingEnemy = false;
								}
								else if (!this.castleLayout.isDefender(attacker.otherX, attacker.otherY))
								{
									attacker.attackingEnemy = false;
								}
								else
								{
									CastleElement defenderElement = null;
									float meleeDamageAmount = this.getMeleeDamageAmount(attacker.elementType);
									float defenderDamage = this.castleLayout.damageTroop(attacker.otherX, attacker.otherY, out defenderElement, meleeDamageAmount);
									if (defenderDamage < 0f || defenderElement == null)
									{
										attacker.attackingEnemy = false;
									}
									else
									{
										int unitMaxDamage = this.getUnitMaxDamage(defenderElement.elementType);
										if (defenderDamage >= unitMaxDamage)
										{
											// A defender is counted once. Reinforcements also add
											// to the per-type kill counters. Knights, and any
											// element whose id is at or above
											// baseSallyForthElemID, are also recorded in
											// castleElementsDestroyedNOT.
											if (!this.castleElementsDestroyed.Contains(defenderElement.elementID))
											{
												this.castleElementsDestroyed.Add(defenderElement.elementID);
												if (defenderElement.reinforcement)
												{
													switch (defenderElement.elementType)
													{
													case CastlesCommon.CASTLE_UNIT_DEFENDER_PEASANT:
														this.numReinforcementPeasantsKilled++;
														break;
													case CastlesCommon.CASTLE_UNIT_DEFENDER_SWORDSMAN:
														this.numReinforcementSwordsmenKilled++;
														break;
													case CastlesCommon.CASTLE_UNIT_DEFENDER_ARCHER:
														this.numReinforcementArchersKilled++;
														break;
													case CastlesCommon.CASTLE_UNIT_DEFENDER_PIKEMAN:
														this.numReinforcementPikemenKilled++;
														break;
													}
												}
												if (defenderElement.elementType == CastlesCommon.CASTLE_UNIT_DEFENDER_KNIGHT || defenderElement.elementID >= this.baseSallyForthElemID)
												{
													this.castleElementsDestroyedNOT.Add(defenderElement.elementID);
												}
												// The dead defender leaves the defender list and the
												// grid before its death animation is queued.
												this.defenderListRemove((BattleTroop)defenderElement);
												this.castleLayout.removeTroop(defenderElement.xPos, defenderElement.yPos, defenderElement.elementID);
												this.addDyingTroop((BattleTroop)defenderElement, false, false);
												anythingChanged = true;
											}
											attacker.attackingEnemy = false;
										}
										else
										{
											attacker.moveTime = this.getMeleeDamageRate(attacker.elementType);
										}
									}
								}
							}
						}
					}
					else
					{
						// moveTime has reached 0, so the troop is idle and chooses its next
						// action. Reaching exactly (59,59) marks the centre for this tick and for
						// the battle.
						attacker.moving = false;
						if (attacker.xPos == 59 && attacker.yPos == 59)
						{
							centreReached = true;
							this.troopsReachedCentre = true;
						}
						if (attacker.elementType == CastlesCommon.CASTLE_UNIT_ATTACKER_ARCHER)
						{
							// An archer that finds a missile target skips pathfinding this tick.
							// Attackers carrying pillage never shoot.
							if (!this.stopAllFighting && !attacker.pillageCarry && this.findAttackingArcherMissileTarget(attacker))
							{
								continue;
							}
						}
						else if (attacker.elementType == CastlesCommon.CASTLE_UNIT_ATTACKER_CATAPULT)
						{
							// Catapults never walk. With a target (otherX >= 0) they fire and
							// reload for Castle_Catapult_Frequency × catapultFireRate; for
							// example, 100 × 0.8 gives 80 ticks. Without a target, or during
							// pillage mode 1, they wait 1000 ticks.
							if (attacker.otherX >= 0 && !this.stopAllFighting && this.pillageBattleMode != 1)
							{
								this.catapultLaunchAttack(attacker);
								attacker.firingRock = true;
								attacker.animFrame = 0;
								attacker.moveTime = (int)((float)this.worldData.Castle_Catapult_Frequency * ResearchData.catapultFireRate[this.attackerResearchData.catapult]);
								continue;
							}
							attacker.moveTime = 1000;
							continue;
						}
						int nextX = -1;
						int nextY = -1;
						// Troops carrying pillage path with fighting turned off, so they move
						// rather than attack.
						bool allowFighting = !this.stopAllFighting;
						if (attacker.pillageCarry)
						{
							allowFighting = false;
						}
						// Path results: 1 waits the default move time, 2 steps to the next tile
						// (only when moveTimeDelay is 0), 3 attacks a troop, and 4 and 5 attack
						// infrastructure with the last argument false or true. Any other result
						// does nothing, so the troop tries again next tick.
						int pathResult = this.attackerFindNextLocation(attacker.xPos, attacker.yPos, out nextX, out nextY, attacker.facing, allowFighting);
						switch (pathResult)
						{
						case 1:
							attacker.moveTime = DEFAULT_TROOP_MOVE_SPEED;
							break;
						case 2:
							if (attacker.moveTimeDelay == 0)
							{
								this.moveTroop(attacker, nextX, nextY);
								// Any attacker step resets this counter. The end checks compare it
								// against 750 in pillage mode 1.
								this.pillageTimeSinceLastMove = 0;
							}
							break;
						case 3:
							this.attackTroop(attacker, nextX, nextY);
							break;
						case 4:
							this.attackIntrastructure(attacker, nextX, nextY, false);
							break;
						case 5:
							this.attackIntrastructure(attacker, nextX, nextY, true);
							break;
						}
					}
				}
			}
			// Escaped and killed attackers are removed from the grid, the attacker list and the
			// captains list.
			if (attackersToRemove != null)
			{
				foreach (BattleTroop removedAttacker in attackersToRemove)
				{
					this.castleLayout.removeTroop(removedAttacker.xPos, removedAttacker.yPos, removedAttacker.elementID);
					this.attackerListRemove(removedAttacker);
					this.captainsList.Remove(removedAttacker);
				}
			}
			// Defender bounds are rebuilt every tick, unlike attacker bounds, and are saved in the
			// lastDefender fields. Oil pots are not counted in them.
			int defenderMinX = 118;
			int defenderMinY = 118;
			int defenderMaxX = 0;
			int defenderMaxY = 0;
			List<BattleTroop> usedOilPots = null;
			foreach (BattleTroop defender in this.defenderList)
			{
				if (defender.elementType == CastlesCommon.CASTLE_UNIT_DEFENDER_OIL)
				{
					// An oil pot that runOilPotCheck reports as used is collected and removed only
					// after the turrets and buildings have run.
					if (this.runOilPotCheck(defender))
					{
						if (usedOilPots == null)
						{
							usedOilPots = new List<BattleTroop>();
						}
						usedOilPots.Add(defender);
						anythingChanged = true;
					}
				}
				else
				{
					if (defender.xPos < defenderMinX)
					{
						defenderMinX = defender.xPos;
					}
					if (defender.yPos < defenderMinY)
					{
						defenderMinY = defender.yPos;
					}
					if (defender.xPos > defenderMaxX)
					{
						defenderMaxX = defender.xPos;
					}
					if (defender.yPos > defenderMaxY)
					{
						defenderMaxY = defender.yPos;
					}
					// The result of rotateTroop is ignored. The defender acts this tick only if
					// facingClock has reached 0, which can happen on the same tick the turn
					// finishes.
					if (defender.facingClock > 0)
					{
						this.rotateTroop(defender);
					}
					if (defender.facingClock == 0)
					{
						defender.animClock--;
						if (defender.animClock <= 0)
						{
							defender.animClock = 2;
							defender.animFrame++;
						}
						if (defender.moveTime > 0)
						{
							defender.moveTime--;
							if (defender.shootingArrow)
							{
								if (defender.moveTime != 0)
								{
									continue;
								}
								defender.shootingArrow = false;
								defender.arrow = null;
							}
							if (defender.attackingEnemy && defender.moveTime == 0)
							{
								if (this.stopAllFighting)
								{
									defender.attackingEnemy = false;
								}
								else if (!this.castleLayout.isAttacker(defender.otherX, defender.otherY))
								{
									defender.attackingEnemy = false;
								}
								else
								{
									CastleElement attackerElement = null;
									float meleeDamageAmount2 = this.getMeleeDamageAmount(defender.elementType);
									float attackerDamage = this.castleLayout.damageTroop(defender.otherX, defender.otherY, out attackerElement, meleeDamageAmount2);
									if (attackerDamage < 0f || attackerElement == null)
									{
										defender.attackingEnemy = false;
									}
									else
									{
										int unitMaxDamage2 = this.getUnitMaxDamage(attackerElement.elementType);
										if (attackerDamage >= unitMaxDamage2)
										{
											this.attackerListRemove((BattleTroop)attackerElement);
											this.captainsList.Remove((BattleTroop)attackerElement);
											this.castleLayout.removeTroop(attackerElement.xPos, attackerElement.yPos, attackerElement.elementID);
											this.addDyingTroop((BattleTroop)attackerElement, false, false);
											anythingChanged = true;
											defender.attackingEnemy = false;
										}
										else
										{
											defender.moveTime = this.getMeleeDamageRate(defender.elementType);
										}
									}
								}
							}
						}
						else
						{
							defender.moving = false;
							// An idle pikeman recharges its block clock up to
							// Castle_Pikeman_BlockRechargeTime. When fully charged, its next melee
							// attack (case 3) also blocks the target and resets the clock.
							if (defender.elementType == CastlesCommon.CASTLE_UNIT_DEFENDER_PIKEMAN && defender.blockClock < this.worldData.Castle_Pikeman_BlockRechargeTime)
							{
								defender.blockClock++;
							}
							int defenderNextX = -1;
							int defenderNextY = -1;
							int defenderPathResult = this.defenderFindNextLocation(defender.xPos, defender.yPos, out defenderNextX, out defenderNextY, defender.facing);
							// Results 1, 2, 4 and 5 are handled the same way. Archers look for a
							// missile target; aggressive defenders pick a target, with knights and
							// sally-forth ids using findKnightMoveTarget. Result 3 is melee, which
							// also drops the defender's current route.
							switch (defenderPathResult)
							{
							case 1:
								if (defender.elementType == CastlesCommon.CASTLE_UNIT_DEFENDER_ARCHER)
								{
									if (!this.stopAllFighting && this.findDefendingArcherMissileTarget(defender))
									{
										continue;
									}
								}
								else if (defender.aggressiveDefender)
								{
									if (defender.elementType == CastlesCommon.CASTLE_UNIT_DEFENDER_KNIGHT || defender.elementID >= this.baseSallyForthElemID)
									{
										this.findKnightMoveTarget(defender);
									}
									else
									{
										this.findTargetForAggressiveDefender(defender);
									}
								}
								break;
							case 2:
								if (defender.elementType == CastlesCommon.CASTLE_UNIT_DEFENDER_ARCHER)
								{
									if (!this.stopAllFighting && this.findDefendingArcherMissileTarget(defender))
									{
										continue;
									}
								}
								else if (defender.aggressiveDefender)
								{
									if (defender.elementType == CastlesCommon.CASTLE_UNIT_DEFENDER_KNIGHT || defender.elementID >= this.baseSallyForthElemID)
									{
										this.findKnightMoveTarget(defender);
									}
									else
									{
										this.findTargetForAggressiveDefender(defender);
									}
								}
								break;
							case 3:
								this.attackTroop(defender, defenderNextX, defenderNextY);
								defender.currentRoute = null;
								if (defender.elementType == CastlesCommon.CASTLE_UNIT_DEFENDER_PIKEMAN && defender.blockClock >= this.worldData.Castle_Pikeman_BlockRechargeTime)
								{
									defender.blockClock = 0;
									this.blockTroop(defenderNextX, defenderNextY);
								}
								break;
							case 4:
								if (defender.elementType == CastlesCommon.CASTLE_UNIT_DEFENDER_ARCHER)
								{
									if (!this.stopAllFighting && this.findDefendingArcherMissileTarget(defender))
									{
										continue;
									}
								}
								else if (defender.aggressiveDefender)
								{
									if (defender.elementType == CastlesCommon.CASTLE_UNIT_DEFENDER_KNIGHT || defender.elementID >= this.baseSallyForthElemID)
									{
										this.findKnightMoveTarget(defender);
									}
									else
									{
										this.findTargetForAggressiveDefender(defender);
									}
								}
								break;
							case 5:
								if (defender.elementType == CastlesCommon.CASTLE_UNIT_DEFENDER_ARCHER)
								{
									if (!this.stopAllFighting && this.findDefendingArcherMissileTarget(defender))
									{
										continue;
									}
								}
								else if (defender.aggressiveDefender)
								{
									if (defender.elementType == CastlesCommon.CASTLE_UNIT_DEFENDER_KNIGHT || defender.elementID >= this.baseSallyForthElemID)
									{
										this.findKnightMoveTarget(defender);
									}
									else
									{
										this.findTargetForAggressiveDefender(defender);
									}
								}
								break;
							}
						}
					}
				}
			}
			this.lastDefenderMaxX = defenderMaxX;
			this.lastDefenderMaxY = defenderMaxY;
			this.lastDefenderMinX = defenderMinX;
			this.lastDefenderMinY = defenderMinY;
			if (!this.wolfCamp && !this.stopAllFighting)
			{
				// There are four turret slots. A slot counts down only while its clock is
				// positive. When it reaches 0, the slot reloads at the turret arrow frequency if
				// it fired, or retries after 6 ticks if it found no target. None of this runs in a
				// wolf camp.
				for (int i = 0; i < 4; i++)
				{
					if (this.turretClocks[i] > 0)
					{
						this.turretClocks[i]--;
						if (this.turretClocks[i] == 0)
						{
							if (this.findTurretMissileTarget(i))
							{
								this.turretClocks[i] = this.getTurretArrowFrequency();
							}
							else
							{
								this.turretClocks[i] = 6;
							}
						}
					}
				}
			}
			if (!this.stopAllFighting)
			{
				foreach (BattleBuilding turret in this.turretList)
				{
					turret.turretClock--;
					if (turret.turretClock <= 0)
					{
						if (this.findTurretBuildingTarget(turret))
						{
							// Tower buildings reload at frequency index 2. The reload is halved
							// with integer division when this.CARDTYPE_EXPERT_TURRETS is set; for
							// example, 31 becomes 15.
							turret.turretClock = this.turretArrowFrequencies[2];
							if (this.CARDTYPE_EXPERT_TURRETS)
							{
								turret.turretClock /= 2;
							}
						}
						else
						{
							turret.turretClock = 6;
						}
					}
				}
				foreach (BattleBuilding ballista in this.ballistaList)
				{
					this.runBallista(ballista);
				}
				foreach (BattleBuilding bombard in this.bombardList)
				{
					this.runBombard(bombard);
				}
			}
			if (usedOilPots != null)
			{
				foreach (BattleTroop oilPot in usedOilPots)
				{
					// Spent oil pots are counted once, the same way as slain defenders. They are
					// always cleared from the grid, even if they were already counted.
					if (!this.castleElementsDestroyed.Contains(oilPot.elementID))
					{
						this.castleElementsDestroyed.Add(oilPot.elementID);
						if (oilPot.reinforcement)
						{
							switch (oilPot.elementType)
							{
							case CastlesCommon.CASTLE_UNIT_DEFENDER_PEASANT:
								this.numReinforcementPeasantsKilled++;
								break;
							case CastlesCommon.CASTLE_UNIT_DEFENDER_SWORDSMAN:
								this.numReinforcementSwordsmenKilled++;
								break;
							case CastlesCommon.CASTLE_UNIT_DEFENDER_ARCHER:
								this.numReinforcementArchersKilled++;
								break;
							case CastlesCommon.CASTLE_UNIT_DEFENDER_PIKEMAN:
								this.numReinforcementPikemenKilled++;
								break;
							}
						}
						if (oilPot.elementType == CastlesCommon.CASTLE_UNIT_DEFENDER_KNIGHT || oilPot.elementID >= this.baseSallyForthElemID)
						{
							this.castleElementsDestroyedNOT.Add(oilPot.elementID);
						}
						this.defenderListRemove(oilPot);
					}
					this.castleLayout.removeTroop(oilPot.xPos, oilPot.yPos, oilPot.elementID);
				}
			}
			List<BattleTroop> captainsFired = null;
			foreach (BattleTroop captain in this.captainsList)
			{
				// Each captain's timer runs down once per tick. At 0 its ability fires once, and
				// the captain is dropped from captainsList after the loop. Only types up to
				// CASTLE_UNIT_CAPTAIN_COMMAND8 have an effect.
				if (captain.captainsTimerTicks > 0)
				{
					captain.captainsTimerTicks--;
					if (captain.captainsTimerTicks == 0)
					{
						if (captainsFired == null)
						{
							captainsFired = new List<BattleTroop>();
						}
						captainsFired.Add(captain);
						byte elementType = captain.elementType;
						if (elementType <= CastlesCommon.CASTLE_UNIT_CAPTAIN_COMMAND8)
						{
							if (elementType != CastlesCommon.CASTLE_UNIT_CAPTAIN_RALLYING_CRY)
							{
								switch (elementType)
								{
								case CastlesCommon.CASTLE_UNIT_CAPTAIN_ARROW_VOLLEY:
								{
									int volleyOriginX = 0;
									int volleyOriginY = 0;
									// The volley starts from the midpoint of the map edge in the
									// captain's diagonal quadrant. Example: a captain at (20,80)
									// has x < y, and 117 − 20 = 97 is not less than 80, so it
									// fires from the west edge at (0,58).
									if (captain.xPos < captain.yPos)
									{
										if (117 - captain.xPos < captain.yPos)
										{
											volleyOriginX = 58;
											volleyOriginY = 117;
										}
										else
										{
											volleyOriginX = 0;
											volleyOriginY = 58;
										}
									}
									else if (117 - captain.xPos < captain.yPos)
									{
										volleyOriginX = 117;
										volleyOriginY = 58;
									}
									else
									{
										volleyOriginX = 58;
										volleyOriginY = 0;
									}
									// The volley sends 200 arrows at the target stored in
									// cataTargData for the captain's tile, or (58,58) if none is
									// stored. Each arrow's aim is scattered inside a radius-4 disc
									// by rejection sampling, with a delay of 0, 30 or 60 ticks
									// plus 0–6. Each arrow starts half its scatter away from the
									// origin, clamped to 0..117, and does ten times the normal
									// damage.
									int volleyArrowCount = 200;
									int volleyTargetX = 58;
									int volleyTargetY = 58;
									int volleySpread = 4;
									foreach (tempCatapultData catapultData in this.cataTargData)
									{
										if (catapultData.xPos == captain.xPos && catapultData.yPos == captain.yPos)
										{
											volleyTargetX = catapultData.xTarg;
											volleyTargetY = catapultData.yTarg;
											break;
										}
									}
									for (int j = 0; j < volleyArrowCount; j++)
									{
										int arrowTargetX = volleyTargetX;
										int arrowTargetY = volleyTargetY;
										int spreadX = 0;
										int spreadY = 0;
										do
										{
											spreadX = this.combatRand.Next(-volleySpread, volleySpread + 1);
											spreadY = this.combatRand.Next(-volleySpread, volleySpread + 1);
										}
										while (spreadX * spreadX + spreadY * spreadY > volleySpread * volleySpread);
										arrowTargetX += spreadX;
										arrowTargetY += spreadY;
										int arrowDelay = this.combatRand.Next(3);
										arrowDelay *= 30;
										arrowDelay += this.combatRand.Next(7);
										int newX = Math.Max(0, Math.Min(117, volleyOriginX + spreadX / 2));
										int newY = Math.Max(0, Math.Min(117, volleyOriginY + spreadY / 2));
										BattleArrow battleArrow = new BattleArrow();
										battleArrow.ID = this.arrowID++;
										battleArrow.arrowTargetTroop = null;
										battleArrow.startX = newX;
										battleArrow.startY = newY;
										battleArrow.defender = false;
										battleArrow.initArrow(this, arrowTargetX, arrowTargetY);
										battleArrow.firingDelay = arrowDelay;
										battleArrow.damageToDo *= 10f;
										this.arrowList.Add(battleArrow);
										if (this.soundTracking)
										{
											this.arrowSounds.Enqueue(this.TickValue);
										}
									}
									anythingChanged = true;
									break;
								}
								case CastlesCommon.CASTLE_UNIT_CAPTAIN_CATAPULT_VOLLEY:
								{
									int volleyOriginX = 0;
									int volleyOriginY = 0;
									if (captain.xPos < captain.yPos)
									{
										if (117 - captain.xPos < captain.yPos)
										{
											volleyOriginX = 58;
											volleyOriginY = 117;
										}
										else
										{
											volleyOriginX = 0;
											volleyOriginY = 58;
										}
									}
									else if (117 - captain.xPos < captain.yPos)
									{
										volleyOriginX = 117;
										volleyOriginY = 58;
									}
									else
									{
										volleyOriginX = 58;
										volleyOriginY = 0;
									}
									// The volley sends 15 rocks at the stored target. Each start
									// point is jittered by −3 to 2 tiles and clamped. The delay is
									// from 0 to 130 ticks and then doubled. With damageUnits
									// false, these rocks skip troop damage when they land and only
									// hit infrastructure.
									int volleyRockCount = 15;
									int volleyTargetX = 58;
									int volleyTargetY = 58;
									foreach (tempCatapultData catapultData in this.cataTargData)
									{
										if (catapultData.xPos == captain.xPos && catapultData.yPos == captain.yPos)
										{
											volleyTargetX = catapultData.xTarg;
											volleyTargetY = catapultData.yTarg;
											break;
										}
									}
									for (int k = 0; k < volleyRockCount; k++)
									{
										int rockDelay = this.combatRand.Next(5);
										rockDelay *= 30;
										rockDelay += this.combatRand.Next(3) * 5 + this.combatRand.Next(1);
										int jitterX = this.combatRand.Next(6) - 3;
										int jitterY = this.combatRand.Next(6) - 3;
										int rockStartX = Math.Max(0, Math.Min(117, volleyOriginX + jitterX));
										int rockStartY = Math.Max(0, Math.Min(117, volleyOriginY + jitterY));
										RockMissile rockMissile = this.startMissileMotion(rockStartX, rockStartY, volleyTargetX, volleyTargetY, true);
										rockMissile.firingDelay = rockDelay;
										rockMissile.isFromVolley = true;
										rockMissile.firingDelay *= 2;
										rockMissile.damageUnits = false;
									}
									anythingChanged = true;
									break;
								}
								case CastlesCommon.CASTLE_UNIT_CAPTAIN_BATTLE_CRY:
									if (this.soundTracking)
									{
										this.captainBattleCrySounds.Enqueue(this.TickValue);
									}
									{
										// The range test uses squared distance strictly below 25.
										// A troop at offset (3,4) is at exactly 25, so it gets no
										// bonus. The captain itself is included if it is in
										// attackerList.
										int battleCryRangeSquared = 25;
										foreach (BattleTroop boostedAttacker in this.attackerList)
										{
											if ((boostedAttacker.xPos - captain.xPos) * (boostedAttacker.xPos - captain.xPos) + (boostedAttacker.yPos - captain.yPos) * (boostedAttacker.yPos - captain.yPos) < battleCryRangeSquared)
											{
												boostedAttacker.captainsBonusDamageClock = CAPTAIN_BATTLE_CRY_DURATION;
											}
										}
										break;
									}
								}
							}
							else
							{
								if (this.soundTracking)
								{
									this.captainRallyCrySounds.Enqueue(this.TickValue);
								}
								// This uses the same squared radius of 25 as battle cry. Troops in
								// range start the heal clock, which the attacker loop applies
								// every 10 ticks.
								int rallyCryRangeSquared = 25;
								foreach (BattleTroop healedAttacker in this.attackerList)
								{
									if ((healedAttacker.xPos - captain.xPos) * (healedAttacker.xPos - captain.xPos) + (healedAttacker.yPos - captain.yPos) * (healedAttacker.yPos - captain.yPos) < rallyCryRangeSquared)
									{
										healedAttacker.captainsHealAnimClock = CAPTAIN_RALLY_CRY_DURATION;
									}
								}
							}
						}
					}
				}
			}
			if (captainsFired != null)
			{
				foreach (BattleTroop firedCaptain in captainsFired)
				{
					this.captainsList.Remove(firedCaptain);
				}
			}
			List<BattleArrow> landedArrows = null;
			foreach (BattleArrow flyingArrow in this.arrowList)
			{
				// A delayed arrow waits out firingDelay, is launched by initArrow(this) on the
				// tick the delay reaches 0, and starts travelling that same tick.
				if (flyingArrow.firingDelay > 0)
				{
					flyingArrow.firingDelay--;
					if (flyingArrow.firingDelay != 0)
					{
						continue;
					}
					flyingArrow.initArrow(this);
				}
				flyingArrow.travelledDist += this.worldData.Castle_ArcherArrow_ArrowSpeed;
				// The arrow lands 8 units short of its full distance. Arrows shorter than 20
				// must travel the whole way.
				int landingShortfall = 8;
				if (flyingArrow.fullDist < 20)
				{
					landingShortfall = 0;
				}
				if (flyingArrow.travelledDist >= flyingArrow.fullDist - landingShortfall)
				{
					if (landedArrows == null)
					{
						landedArrows = new List<BattleArrow>();
					}
					landedArrows.Add(flyingArrow);
					// An arrow without a troop target hits whatever troop stands on its target
					// tile when it lands. If there is no troop, or only an oil pot, it does no
					// damage, but it has already been queued for removal.
					if (flyingArrow.arrowTargetTroop == null)
					{
						flyingArrow.arrowTargetTroop = (BattleTroop)this.castleLayout.getTroopElement(flyingArrow.targetX, flyingArrow.targetY);
						if (flyingArrow.arrowTargetTroop == null || flyingArrow.arrowTargetTroop.elementType == CastlesCommon.CASTLE_UNIT_DEFENDER_OIL)
						{
							continue;
						}
					}
					// An attacker-fired arrow landing on an attacker does only 1% of its damage.
					// For example, a volley arrow worth 100 deals 1. Defending pikemen take half
					// damage from any arrow.
					if (!flyingArrow.defender && !flyingArrow.arrowTargetTroop.defender)
					{
						flyingArrow.damageToDo *= 0.01f;
					}
					if (flyingArrow.arrowTargetTroop.elementType != CastlesCommon.CASTLE_UNIT_DEFENDER_PIKEMAN)
					{
						flyingArrow.arrowTargetTroop.damage += flyingArrow.damageToDo;
					}
					else
					{
						flyingArrow.arrowTargetTroop.damage += flyingArrow.damageToDo / 2f;
					}
					flyingArrow.arrowTargetTroop.hitByArrow = true;
					int unitMaxDamage3 = this.getUnitMaxDamage(flyingArrow.arrowTargetTroop.elementType);
					// The killed troop is removed from its side's list and the grid. For the
					// listed defender types, the kill is recorded once. Reinforcement counters
					// rise only when this is a new kill, and addDyingTroop is passed true where
					// melee and pit deaths pass false.
					if (flyingArrow.arrowTargetTroop.damage >= unitMaxDamage3)
					{
						if (!flyingArrow.arrowTargetTroop.defender)
						{
							this.attackerListRemove(flyingArrow.arrowTargetTroop);
							this.captainsList.Remove(flyingArrow.arrowTargetTroop);
						}
						else
						{
							this.defenderListRemove(flyingArrow.arrowTargetTroop);
						}
						this.castleLayout.removeTroop(flyingArrow.arrowTargetTroop.xPos, flyingArrow.arrowTargetTroop.yPos, flyingArrow.arrowTargetTroop.elementID);
						bool newlyDestroyed = false;
						switch (flyingArrow.arrowTargetTroop.elementType)
						{
						case CastlesCommon.CASTLE_UNIT_DEFENDER_PEASANT:
						case CastlesCommon.CASTLE_UNIT_DEFENDER_SWORDSMAN:
						case CastlesCommon.CASTLE_UNIT_DEFENDER_ARCHER:
						case CastlesCommon.CASTLE_UNIT_DEFENDER_PIKEMAN:
						case CastlesCommon.CASTLE_UNIT_DEFENDER_WOLF:
						case CastlesCommon.CASTLE_UNIT_DEFENDER_KNIGHT:
						case 85:
						case 89:
							if (!this.castleElementsDestroyed.Contains(flyingArrow.arrowTargetTroop.elementID))
							{
								this.castleElementsDestroyed.Add(flyingArrow.arrowTargetTroop.elementID);
								newlyDestroyed = true;
								if (flyingArrow.arrowTargetTroop.elementType == CastlesCommon.CASTLE_UNIT_DEFENDER_KNIGHT || flyingArrow.arrowTargetTroop.elementID >= this.baseSallyForthElemID)
								{
									this.castleElementsDestroyedNOT.Add(flyingArrow.arrowTargetTroop.elementID);
								}
							}
							break;
						}
						if (newlyDestroyed && flyingArrow.arrowTargetTroop.reinforcement)
						{
							switch (flyingArrow.arrowTargetTroop.elementType)
							{
							case CastlesCommon.CASTLE_UNIT_DEFENDER_PEASANT:
								this.numReinforcementPeasantsKilled++;
								break;
							case CastlesCommon.CASTLE_UNIT_DEFENDER_SWORDSMAN:
								this.numReinforcementSwordsmenKilled++;
								break;
							case CastlesCommon.CASTLE_UNIT_DEFENDER_ARCHER:
								this.numReinforcementArchersKilled++;
								break;
							case CastlesCommon.CASTLE_UNIT_DEFENDER_PIKEMAN:
								this.numReinforcementPikemenKilled++;
								break;
							}
						}
						this.addDyingTroop(flyingArrow.arrowTargetTroop, true, false);
						anythingChanged = true;
					}
				}
			}
			if (landedArrows != null)
			{
				foreach (BattleArrow landedArrow in landedArrows)
				{
					this.arrowList.Remove(landedArrow);
				}
			}
			List<RockMissile> landedRocks = null;
			foreach (RockMissile landedRock in this.rocksList)
			{
				// moveMissile returning true means the rock has landed this tick. The optional
				// rockChipCallback is told about it before damage is applied.
				if (this.moveMissile(landedRock))
				{
					if (this.rockChipCallback != null)
					{
						this.rockChipCallback(landedRock);
					}
					bool rockHit = false;
					if (landedRock.bombard)
					{
						// A bombard blast covers a 7×7 square around the target, clearing its hit
						// set first. Tiles with a coordinate of 0 or 118 or beyond are skipped, so
						// only coordinates 1 to 117 are damaged.
						this.bombardTargetsHit.Clear();
						for (int l = -3; l <= 3; l++)
						{
							int blastX = landedRock.targX + l;
							if (blastX > 0 && blastX < 118)
							{
								for (int m = -3; m <= 3; m++)
								{
									int blastY = landedRock.targY + m;
									if (blastY > 0 && blastY < 118 && this.missileDamageTroopBombard(blastX, blastY))
									{
										anythingChanged = true;
									}
								}
							}
						}
					}
					else
					{
						// A catapult rock damages troops only at its target tile, and only when
						// damageUnits is set. Infrastructure takes full building damage at the
						// target and splash damage on the four orthogonal neighbours.
						if (landedRock.damageUnits && this.missileDamageTroop(landedRock.targX, landedRock.targY, this.worldData.Castle_Catapult_UnitDamage))
						{
							anythingChanged = true;
						}
						// rockHit ends up holding the result of the last splash call only, and it
						// chooses between the hit and land sound.
						if (this.missileDamageInfrastructure(landedRock.targX, landedRock.targY, this.worldData.Castle_Catapult_BuildingDamage, out rockHit, landedRock.isFromVolley))
						{
							infrastructureDestroyed = true;
						}
						if (this.missileDamageInfrastructure(landedRock.targX + 1, landedRock.targY, this.worldData.Castle_Catapult_BuildingSplashDamage, out rockHit, landedRock.isFromVolley))
						{
							infrastructureDestroyed = true;
						}
						if (this.missileDamageInfrastructure(landedRock.targX - 1, landedRock.targY, this.worldData.Castle_Catapult_BuildingSplashDamage, out rockHit, landedRock.isFromVolley))
						{
							infrastructureDestroyed = true;
						}
						if (this.missileDamageInfrastructure(landedRock.targX, landedRock.targY - 1, this.worldData.Castle_Catapult_BuildingSplashDamage, out rockHit, landedRock.isFromVolley))
						{
							infrastructureDestroyed = true;
						}
						if (this.missileDamageInfrastructure(landedRock.targX, landedRock.targY + 1, this.worldData.Castle_Catapult_BuildingSplashDamage, out rockHit, landedRock.isFromVolley))
						{
							infrastructureDestroyed = true;
						}
					}
					if (this.soundTracking)
					{
						if (rockHit)
						{
							this.rockHitsSounds.Enqueue(this.TickValue);
						}
						else
						{
							this.rockLandsSounds.Enqueue(this.TickValue);
						}
					}
					if (landedRocks == null)
					{
						landedRocks = new List<RockMissile>();
					}
					landedRocks.Add(landedRock);
				}
			}
			if (landedRocks != null)
			{
				foreach (RockMissile finishedRock in landedRocks)
				{
					this.rocksList.Remove(finishedRock);
				}
			}
			foreach (BattleBuilding building in this.buildingsList)
			{
				// Animating buildings advance one frame every 8 ticks.
				if (building.animating)
				{
					building.animClock++;
					if (building.animClock >= 8)
					{
						building.animClock = 0;
						building.animFrame++;
					}
				}
			}
			// With no non-catapult attacker left, the defenders win, except in a pillage battle
			// where at least one attacker has already left the map.
			if (!nonCatapultAttackerLeft)
			{
				this.battleEnded = true;
				this.battleAttackerVictory = false;
				if (this.pillageBattle && this.attackersOffMapList.Count > 0)
				{
					this.battleAttackerVictory = true;
				}
			}
			else if (centreReached)
			{
				// Reaching the centre wins a normal battle outright. In a pillage battle it only
				// marks the win, and in mode 0 it forces pillageClock to −1 and stops all
				// fighting, so the switch below sends the troops home.
				if (this.pillageBattle)
				{
					this.battleAttackerVictory = true;
					if (this.pillageBattleMode == 0)
					{
						this.pillageClock = -1;
						this.stopAllFighting = true;
					}
				}
				else
				{
					this.battleEnded = true;
					this.battleAttackerVictory = true;
				}
			}
			else if (this.pillageBattle && this.pillageBattleMode == 1 && this.pillageTimeSinceLastMove > 750)
			{
				this.battleEnded = true;
				this.battleAttackerVictory = true;
			}
			if (this.pillageBattle && this.pillageBattleMode == 0 && this.pillageClock < 0)
			{
				// When pillaging time runs out, the battle switches to the leave-map mode. Unless
				// ransack or raid mode is on, up to pillagePercent non-catapult attackers are
				// chosen as carriers, keyed on squared distance to (59,59).
				this.pillageBattleMode = 1;
				int carrierCount = this.pillagePercent;
				if (carrierCount > 0 && !this.ransackMode && !this.raidMode)
				{
					PillageSortClass[] carriers = new PillageSortClass[carrierCount];
					for (int n = 0; n < carrierCount; n++)
					{
						carriers[n] = new PillageSortClass();
					}
					foreach (BattleTroop candidate in this.attackerList)
					{
						bool placed = false;
						if (candidate.elementType != CastlesCommon.CASTLE_UNIT_ATTACKER_CATAPULT)
						{
							int distanceSquared = (candidate.xPos - 59) * (candidate.xPos - 59) + (candidate.yPos - 59) * (candidate.yPos - 59);
							for (int slot = 0; slot < carrierCount; slot++)
							{
								// A candidate goes into the first slot whose PillageSortClass.test
								// accepts its distance. Later entries shift down one place, and
								// the last entry falls off the array.
								if (carriers[slot].test(distanceSquared))
								{
									for (int shift = carrierCount - 1; shift > slot; shift--)
									{
										carriers[shift] = carriers[shift - 1];
									}
									carriers[slot] = new PillageSortClass();
									carriers[slot].dist = distanceSquared;
									carriers[slot].troop = candidate;
									placed = true;
									break;
								}
							}
						}
						if (!placed)
						{
							carrierCount = this.pillagePercent;
						}
					}
					foreach (PillageSortClass pillageSortClass in carriers)
					{
						if (pillageSortClass.troop != null)
						{
							// Chosen carriers drop any current attack and get moveTime 1, so they
							// choose a route on the next tick using the rebuilt route map.
							pillageSortClass.troop.pillageCarry = true;
							if (pillageSortClass.troop.attackingEnemy || pillageSortClass.troop.attackingIntrastructure || pillageSortClass.troop.attackingMoat)
							{
								pillageSortClass.troop.attackingEnemy = false;
								pillageSortClass.troop.attackingIntrastructure = false;
								pillageSortClass.troop.attackingMoat = false;
								pillageSortClass.troop.moveTime = 1;
							}
						}
					}
				}
				this.buildAttackerRouteMap(true);
			}
			if (this.updateTunnellors())
			{
				anythingChanged = true;
			}
			// The short-circuit means that at most one of these three updates runs each tick. Any
			// of them clears knightAmongAttackers, which skips the sally-forth map rebuild.
			if (this.updateSallyForth() || this.updateSurpriseAttack() || this.updateLastStand())
			{
				anythingChanged = true;
				knightAmongAttackers = false;
			}
			if (infrastructureDestroyed)
			{
				// In tunnel mode, sally-forth peasants (ids at or above baseSallyForthElemID) are
				// switched to type 79 before the layout is rebuilt.
				if (this.tunnelMode > 0)
				{
					foreach (BattleTroop sallyTroop in this.defenderList)
					{
						if (sallyTroop.elementType == CastlesCommon.CASTLE_UNIT_DEFENDER_PEASANT && sallyTroop.elementID >= this.baseSallyForthElemID)
						{
							sallyTroop.elementType = 79;
						}
					}
				}
				// The rebuild order matters: the layout first, then the obstacle map, then the
				// attacker routes that depend on it. The sally-forth map is rebuilt only when
				// knightAmongAttackers is still true.
				CastlesCommon.buildCastleLayoutCombatRebuild(this.getElementListCached(this.newElementsCreated), ref this.castleLayout, this.newElementsCreated);
				this.newElementsCreated = false;
				this.buildObstacleMap();
				this.buildAttackerRouteMap(true);
				if (knightAmongAttackers)
				{
					this.buildSallyForthMap();
				}
				return true;
			}
			if (anythingChanged)
			{
				return true;
			}
			return false;
		}
	}
}
