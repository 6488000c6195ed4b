using System;
using System.Collections.Generic;

namespace CommonTypes
{
	public partial class CastleCombat
	{
		/// <summary>
		/// Advances one battle tick: dying animations, attacker and defender actions, turrets,
		/// ballistas, bombards, captain abilities, arrows, rocks and building animations, then
		/// victory checks. Returns true when anything changed this tick (a troop died or left, a
		/// missile fired, or infrastructure was destroyed), which is the cue for the caller to
		/// refresh.
		/// </summary>
		public bool moveTroops()
		{
			// Set when infrastructure is destroyed this tick; it forces the castle layout,
			// obstacle map and route map to be rebuilt at the end.
			bool flag = false;
			// Set when troops die, leave the map or fire volleys; it only affects the return
			// value.
			bool flag2 = false;
			List<BattleTroop> list = null;
			// Dying troops step one frame every two ticks and are dropped once their death
			// animation finishes. Fire deaths play to frame 47, other deaths to
			// DEFAULT_DAMAGE_RATE.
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
							if (list == null)
							{
								list = new List<BattleTroop>();
							}
							list.Add(battleTroop);
						}
					}
					else if (battleTroop.animFrame >= DEFAULT_DAMAGE_RATE)
					{
						if (list == null)
						{
							list = new List<BattleTroop>();
						}
						list.Add(battleTroop);
					}
				}
			}
			// Removal is deferred until after the loop because the list cannot be changed while it
			// is being enumerated.
			if (list != null)
			{
				foreach (BattleTroop item in list)
				{
					this.dyingList.Remove(item);
				}
			}
			bool flag3 = false;
			// The attacker bounding box is recomputed every 8 ticks, or at once when attackerMaxY
			// is negative. Between recomputes the previous box stays in use.
			if (this.attackerMaxY < 0 || this.TickValue % 8 == 0)
			{
				// Min values start at 118 and max values at 0 so that the first troop sets both.
				// The inner box starts inverted (min 0, max 118) so that each troop can only
				// shrink it toward the centre.
				this.attackerMinX = 118;
				this.attackerMinY = 118;
				this.attackerMaxX = 0;
				this.attackerMaxY = 0;
				this.attackerInnerBoxMinX = 0;
				this.attackerInnerBoxMinY = 0;
				this.attackerInnerBoxMaxX = 118;
				this.attackerInnerBoxMaxY = 118;
				flag3 = true;
			}
			List<BattleTroop> list2 = null;
			bool flag4 = false;
			bool flag5 = false;
			bool flag6 = false;
			bool flag7 = false;
			// Fire damage is checked only when there is at least one fire, which saves a check per
			// troop when nothing burns.
			if (this.fireList.Count > 0)
			{
				flag7 = true;
			}
			foreach (BattleTroop battleTroop2 in this.attackerList)
			{
				// A troop killed by fire is queued for removal and skips every other step this
				// tick.
				if (flag7 && this.fireDamage(battleTroop2))
				{
					this.addDyingTroop(battleTroop2, false, true);
					if (list2 == null)
					{
						list2 = new List<BattleTroop>();
					}
					list2.Add(battleTroop2);
					flag2 = true;
				}
				else
				{
					if (flag3)
					{
						if (battleTroop2.xPos < this.attackerMinX)
						{
							this.attackerMinX = battleTroop2.xPos;
						}
						if (battleTroop2.yPos < this.attackerMinY)
						{
							this.attackerMinY = battleTroop2.yPos;
						}
						if (battleTroop2.xPos > this.attackerMaxX)
						{
							this.attackerMaxX = battleTroop2.xPos;
						}
						if (battleTroop2.yPos > this.attackerMaxY)
						{
							this.attackerMaxY = battleTroop2.yPos;
						}
						// Offset from the map centre (59,59). The axis with the larger offset
						// decides which side of the inner box this troop tightens. A troop within
						// 3 cells of the centre on that side collapses the box (max set to 0 or
						// min set to 118).
						int num = battleTroop2.xPos - 59;
						int num2 = battleTroop2.yPos - 59;
						if (Math.Abs(num) > Math.Abs(num2))
						{
							if (num >= 0)
							{
								if (num < 3)
								{
									this.attackerInnerBoxMaxX = 0;
								}
								else if (battleTroop2.xPos < this.attackerInnerBoxMaxX)
								{
									this.attackerInnerBoxMaxX = battleTroop2.xPos;
								}
							}
							else if (num > -3)
							{
								this.attackerInnerBoxMinX = 118;
							}
							else if (battleTroop2.xPos > this.attackerInnerBoxMinX)
							{
								this.attackerInnerBoxMinX = battleTroop2.xPos;
							}
						}
						else if (num2 >= 0)
						{
							if (num2 < 3)
							{
								this.attackerInnerBoxMaxY = 0;
							}
							else if (battleTroop2.yPos < this.attackerInnerBoxMaxY)
							{
								this.attackerInnerBoxMaxY = battleTroop2.yPos;
							}
						}
						else if (num2 > -3)
						{
							this.attackerInnerBoxMinY = 118;
						}
						else if (battleTroop2.yPos > this.attackerInnerBoxMinY)
						{
							this.attackerInnerBoxMinY = battleTroop2.yPos;
						}
					}
					// Any attacker that is not type 94 keeps the battle alive. If only type-94
					// units remain, the defender wins below.
					if (battleTroop2.elementType != 94)
					{
						flag4 = true;
					}
					bool flag8 = false;
					// In pillage mode 0, each attacker inside the pillage zone counts the pillage
					// clock down once per tick, so more troops in the zone drain it faster. In
					// mode 1, troops that reach the exit leave the map and are counted in
					// attackersOffMapList.
					if (this.pillageBattle)
					{
						if (this.pillageBattleMode == 0)
						{
							if (this.isInPillageZone(battleTroop2))
							{
								flag8 = true;
								this.pillageClock--;
								if (this.reportClock > 0)
								{
									this.reportClock--;
								}
							}
						}
						else if (this.pillageBattleMode == 1 && this.shouldLeaveMapFromPillage(battleTroop2))
						{
							this.attackersOffMapList.Add(battleTroop2);
							if (list2 == null)
							{
								list2 = new List<BattleTroop>();
							}
							list2.Add(battleTroop2);
							flag2 = true;
							continue;
						}
					}
					// The report clock goes down at most once per troop per tick. It is skipped
					// here when the pillage branch above has already decremented it.
					if (!flag8 && this.reportClock > 0 && this.isInPillageZone(battleTroop2))
					{
						this.reportClock--;
					}
					byte elementType = battleTroop2.elementType;
					if (elementType == 78)
					{
						flag5 = true;
					}
					if (battleTroop2.moveTimeDelay > 0)
					{
						battleTroop2.moveTimeDelay--;
					}
					if (battleTroop2.captainsBonusDamageClock > 0)
					{
						battleTroop2.captainsBonusDamageClock--;
					}
					if (battleTroop2.captainsHealAnimClock > 0)
					{
						battleTroop2.captainsHealAnimClock--;
						// Rally-cry healing is applied every ARROW_FACE16_NW ticks while the heal
						// clock is still running. Type 101 heals by max/ARROW_FACE16_NW per pulse,
						// others by max/DEFAULT_TROOP_MOVE_SPEED. Damage is clamped at 0.
						if (this.TickValue % ARROW_FACE16_NW == 0 && battleTroop2.captainsHealAnimClock > 0 && battleTroop2.damage > 0f)
						{
							if (battleTroop2.elementType == 101)
							{
								battleTroop2.damage -= this.getUnitMaxDamage(battleTroop2.elementType) / ARROW_FACE16_NW;
							}
							else
							{
								battleTroop2.damage -= this.getUnitMaxDamage(battleTroop2.elementType) / DEFAULT_TROOP_MOVE_SPEED;
							}
							if (battleTroop2.damage < 0f)
							{
								battleTroop2.damage = 0f;
							}
						}
					}
					// In treasure battles, the first attacker to stand on a tile of type 45 or 46
					// ends the battle and records that piece. The check for < 0 ensures only the
					// first hit is stored.
					if (this.treasureList.Count > 0 && this.battleTreasureCastlePieceHit < 0L)
					{
						int num3 = this.castleLayout.map[(int)battleTroop2.xPos, (int)battleTroop2.yPos];
						if (num3 == 46 || num3 == 45)
						{
							this.battleEnded = true;
							this.battleTreasureCastlePieceHit = (long)this.castleLayout.elemMap[(int)battleTroop2.xPos, (int)battleTroop2.yPos];
							this.battleTreasureCastlePieceHitType = num3;
						}
					}
					if (!battleTroop2.moving && battleTroop2.onPitClock > 0)
					{
						battleTroop2.onPitClock--;
					}
					// A troop that is still turning, and for which rotateTroop returns false, does
					// nothing else this tick.
					if (battleTroop2.facingClock != 0 && !this.rotateTroop(battleTroop2))
					{
						continue;
					}
					battleTroop2.animClock--;
					if (battleTroop2.animClock <= 0)
					{
						battleTroop2.animClock = 2;
						battleTroop2.animFrame++;
					}
					if (this.pitList.Count > 0)
					{
						// Pits are checked when a moving troop reaches moveTime 6 (mid-step) or
						// when a troop resting on a pit has waited out its 30-tick onPitClock.
						// This stops one pit from hitting a standing troop every tick.
						if ((battleTroop2.moving && battleTroop2.moveTime == 6) || (battleTroop2.onPit && battleTroop2.onPitClock == 0 && !battleTroop2.moving))
						{
							battleTroop2.onPit = false;
							if (battleTroop2.blockedClock > 0)
							{
								battleTroop2.animFrame = 0;
							}
							long num4 = this.castleLayout.elemMap[(int)battleTroop2.xPos, (int)battleTroop2.yPos];
							if (num4 > 0L)
							{
								foreach (BattleBuilding battleBuilding in this.pitList)
								{
									// A type-36 pit hurts the troop if it is still closed, or if
									// it is open and its ending tick has not yet passed.
									if (battleBuilding.elementID == num4 && battleBuilding.elementType == 36 && (!battleBuilding.openPit || this.TickValue < battleBuilding.endingTick))
									{
										battleTroop2.damage += this.worldData.Castle_Pit_Damage;
										battleTroop2.onPit = true;
										battleTroop2.onPitClock = 30;
										if (this.soundTracking)
										{
											this.pitsOpenSounds.Enqueue((long)this.TickValue);
										}
										int num5 = this.getUnitMaxDamage(battleTroop2.elementType);
										if (battleTroop2.damage >= (float)num5)
										{
											this.addDyingTroop(battleTroop2, false, false);
											if (list2 == null)
											{
												list2 = new List<BattleTroop>();
											}
											list2.Add(battleTroop2);
											// moveTime 10000 marks a troop killed by the pit, so
											// the check after the pit loop can skip it for the
											// rest of this tick.
											battleTroop2.moveTime = 10000;
											flag2 = true;
										}
										// Only the first trigger opens the pit. Once endingTick is
										// set, later victims take damage but the timer is not
										// reset.
										if (battleBuilding.endingTick != 0L)
										{
											break;
										}
										// The pit stays open for CARD_reusePit(150) ticks, and its
										// hit points are set to half of castleHPS_Pit.
										int num6 = this.CARD_reusePit(150);
										battleBuilding.endingTick = (long)(this.TickValue + num6);
										battleBuilding.openPit = true;
										battleBuilding.animating = true;
										battleBuilding.visible = true;
										battleBuilding.animFrame = 0;
										battleBuilding.damage = this.worldData.castleHPS_Pit / 2;
										this.totalTrapsOpened++;
										break;
									}
								}
								if (battleTroop2.moveTime == 10000)
								{
									continue;
								}
							}
						}
					}
					if (battleTroop2.moveTime > 0)
					{
						// A blocked troop that is standing still uses up the block clock before
						// its action timer starts counting again.
						if (battleTroop2.blockedClock > 0 && !battleTroop2.moving)
						{
							battleTroop2.blockedClock--;
						}
						else
						{
							battleTroop2.moveTime--;
							// Archers and catapults wait for the whole shot cooldown and do
							// nothing else until moveTime reaches 0.
							if (battleTroop2.shootingArrow)
							{
								if (battleTroop2.moveTime != 0)
								{
									continue;
								}
								battleTroop2.shootingArrow = false;
								battleTroop2.arrow = null;
							}
							if (battleTroop2.firingRock)
							{
								if (battleTroop2.moveTime != 0)
								{
									continue;
								}
								battleTroop2.firingRock = false;
							}
							if (battleTroop2.attackingIntrastructure && battleTroop2.moveTime == 0)
							{
								if (this.stopAllFighting)
								{
									battleTroop2.attackingIntrastructure = false;
									battleTroop2.attackingMoat = false;
								}
								else
								{
									CastleElement castleElement = null;
									float num7 = this.getMeleeDamageAmount(battleTroop2.elementType);
									if (battleTroop2.captainsBonusDamageClock > 0)
									{
										// While a battle-cry bonus is active, infrastructure
										// damage is multiplied by 50.
										num7 *= 50f;
									}
									int elementType2 = (int)this.castleLayout.getElementType(battleTroop2.otherX, battleTroop2.otherY);
									// Types 93 and 91 deal double and 1.5x damage respectively
									// against element types 21, 33, 39 and 40.
									if (battleTroop2.elementType == 93)
									{
										switch (elementType2)
										{
										case 21:
										case 33:
										case 39:
										case 40:
											num7 *= 2f;
											break;
										}
									}
									else if (battleTroop2.elementType == 91)
									{
										switch (elementType2)
										{
										case 21:
										case 33:
										case 39:
										case 40:
											num7 *= 1.5f;
											break;
										}
									}
									num7 = this.CARDS_adjustDamageToDoToInfrastructure(elementType2, num7);
									float num8 = this.castleLayout.damageElement(battleTroop2.otherX, battleTroop2.otherY, out castleElement, num7, false);
									// A negative result or a missing element means the target is
									// gone, so the troop stops attacking it.
									if (num8 < 0f || castleElement == null)
									{
										battleTroop2.attackingIntrastructure = false;
										battleTroop2.attackingMoat = false;
									}
									else
									{
										int infrastructureMaxDamage = this.getInfrastructureMaxDamage(castleElement.elementType, this.defenderResearchData.defences);
										if (num8 >= (float)infrastructureMaxDamage)
										{
											// The element is counted once, even if several
											// attackers finish it off in the same tick. Its
											// footprint size, at least 1, is added to the
											// destroyed-infrastructure count.
											if (!this.castleElementsDestroyed.Contains(castleElement.elementID))
											{
												int num9 = 0;
												int num10 = CastlesCommon.getElementSize(castleElement.elementType, ref num9, ref num9);
												if (num10 < 1)
												{
													num10 = 1;
												}
												this.numCastleInfrastructureDestroyed += num10;
												this.castleElementsDestroyed.Add(castleElement.elementID);
												// The element is removed from every building list,
												// since it may be a turret, ballista or bombard.
												// Remove does nothing when the element is not in a
												// list.
												this.buildingsList.Remove((BattleBuilding)castleElement);
												this.turretList.Remove((BattleBuilding)castleElement);
												this.ballistaList.Remove((BattleBuilding)castleElement);
												this.bombardList.Remove((BattleBuilding)castleElement);
												flag = true;
												if (this.soundTracking)
												{
													this.buildingDestroyedSFX(castleElement.elementType);
												}
											}
											battleTroop2.attackingIntrastructure = false;
											battleTroop2.attackingMoat = false;
										}
										else if (this.pillageBattleMode == 1)
										{
											int num11 = this.combatRand.Next(100);
											if (num11 < 50)
											{
												battleTroop2.moveTime = this.getInfrastructureDamageRate(battleTroop2.elementType);
											}
											else
											{
												battleTroop2.attackingIntrastructure = false;
												battleTroop2.attackingMoat = false;
											}
										}
										else
										{
											battleTroop2.moveTime = this.getInfrastructureDamageRate(battleTroop2.elementType);
										}
									}
								}
							}
							if (battleTroop2.attackingEnemy && battleTroop2.moveTime == 0)
							{
								if (this.stopAllFighting)
								{
									battleTroop2.attackingEnemy = false;
								}
								else if (!this.castleLayout.isDefender(battleTroop2.otherX, battleTroop2.otherY))
								{
									battleTroop2.attackingEnemy = false;
								}
								else
								{
									CastleElement castleElement2 = null;
									float meleeDamageAmount = this.getMeleeDamageAmount(battleTroop2.elementType);
									float num12 = this.castleLayout.damageTroop(battleTroop2.otherX, battleTroop2.otherY, out castleElement2, meleeDamageAmount);
									if (num12 < 0f || castleElement2 == null)
									{
										battleTroop2.attackingEnemy = false;
									}
									else
									{
										int unitMaxDamage = this.getUnitMaxDamage(castleElement2.elementType);
										if (num12 >= (float)unitMaxDamage)
										{
											// The element is counted once even if several
											// attackers finish it off in the same tick. Type 78
											// and sally-forth IDs are also recorded in
											// castleElementsDestroyedNOT.
											if (!this.castleElementsDestroyed.Contains(castleElement2.elementID))
											{
												this.castleElementsDestroyed.Add(castleElement2.elementID);
												if (castleElement2.reinforcement)
												{
													switch (castleElement2.elementType)
													{
													case 70:
														this.numReinforcementPeasantsKilled++;
														break;
													case 71:
														this.numReinforcementSwordsmenKilled++;
														break;
													case 72:
														this.numReinforcementArchersKilled++;
														break;
													case 73:
														this.numReinforcementPikemenKilled++;
														break;
													}
												}
												if (castleElement2.elementType == 78 || castleElement2.elementID >= this.baseSallyForthElemID)
												{
													this.castleElementsDestroyedNOT.Add(castleElement2.elementID);
												}
												this.defenderListRemove((BattleTroop)castleElement2);
												this.castleLayout.removeTroop(castleElement2.xPos, castleElement2.yPos, castleElement2.elementID);
												this.addDyingTroop((BattleTroop)castleElement2, false, false);
												flag2 = true;
											}
											battleTroop2.attackingEnemy = false;
										}
										else
										{
											battleTroop2.moveTime = this.getMeleeDamageRate(battleTroop2.elementType);
										}
									}
								}
							}
						}
					}
					else
					{
						battleTroop2.moving = false;
						// Reaching the exact centre tile (59,59) sets the attacker-victory flag
						// checked after the loops.
						if (battleTroop2.xPos == 59 && battleTroop2.yPos == 59)
						{
							flag6 = true;
							this.troopsReachedCentre = true;
						}
						if (battleTroop2.elementType == 92)
						{
							if (!this.stopAllFighting && !battleTroop2.pillageCarry && this.findAttackingArcherMissileTarget(battleTroop2))
							{
								continue;
							}
						}
						else if (battleTroop2.elementType == 94)
						{
							// A catapult fires when it has a target and fighting is allowed,
							// except while leaving a pillage. Its cooldown is
							// Castle_Catapult_Frequency scaled by the research fire-rate table.
							// Without a target it waits 1000 ticks.
							if (battleTroop2.otherX >= 0 && !this.stopAllFighting && this.pillageBattleMode != 1)
							{
								this.catapultLaunchAttack(battleTroop2);
								battleTroop2.firingRock = true;
								battleTroop2.animFrame = 0;
								battleTroop2.moveTime = (int)((float)this.worldData.Castle_Catapult_Frequency * ResearchData.catapultFireRate[this.attackerResearchData.catapult]);
								continue;
							}
							battleTroop2.moveTime = 1000;
							continue;
						}
						int num13 = -1;
						int num14 = -1;
						// Troops carrying pillage never choose to fight while pathing.
						bool flag9 = !this.stopAllFighting;
						if (battleTroop2.pillageCarry)
						{
							flag9 = false;
						}
						int num15 = this.attackerFindNextLocation(battleTroop2.xPos, battleTroop2.yPos, out num13, out num14, battleTroop2.facing, flag9);
						// Path results: 1 means wait, 2 means step (only when no move delay is
						// set), 3 means attack a troop, 4 means attack infrastructure, and 5 means
						// attack infrastructure with the final flag true.
						switch (num15)
						{
						case 1:
							battleTroop2.moveTime = DEFAULT_TROOP_MOVE_SPEED;
							break;
						case 2:
							if (battleTroop2.moveTimeDelay == 0)
							{
								this.moveTroop(battleTroop2, num13, num14);
								this.pillageTimeSinceLastMove = 0;
							}
							break;
						case 3:
							this.attackTroop(battleTroop2, num13, num14);
							break;
						case 4:
							this.attackIntrastructure(battleTroop2, num13, num14, false);
							break;
						case 5:
							this.attackIntrastructure(battleTroop2, num13, num14, true);
							break;
						}
					}
				}
			}
			// Dead and departed attackers are removed from the layout, the attacker list and the
			// captain list only after the loop ends.
			if (list2 != null)
			{
				foreach (BattleTroop battleTroop3 in list2)
				{
					this.castleLayout.removeTroop(battleTroop3.xPos, battleTroop3.yPos, battleTroop3.elementID);
					this.attackerListRemove(battleTroop3);
					this.captainsList.Remove(battleTroop3);
				}
			}
			// Defender bounds start inverted (min 118, max 0) and exclude oil pots. They are
			// stored as the lastDefender* fields after the loop.
			int num16 = 118;
			int num17 = 118;
			int num18 = 0;
			int num19 = 0;
			List<BattleTroop> list3 = null;
			foreach (BattleTroop battleTroop4 in this.defenderList)
			{
				// Oil pots (type 75) do not move. runOilPotCheck returns true once the pot is used
				// up, and it is then removed after the turret step.
				if (battleTroop4.elementType == 75)
				{
					if (this.runOilPotCheck(battleTroop4))
					{
						if (list3 == null)
						{
							list3 = new List<BattleTroop>();
						}
						list3.Add(battleTroop4);
						flag2 = true;
					}
				}
				else
				{
					if (battleTroop4.xPos < num16)
					{
						num16 = battleTroop4.xPos;
					}
					if (battleTroop4.yPos < num17)
					{
						num17 = battleTroop4.yPos;
					}
					if (battleTroop4.xPos > num18)
					{
						num18 = battleTroop4.xPos;
					}
					if (battleTroop4.yPos > num19)
					{
						num19 = battleTroop4.yPos;
					}
					if (battleTroop4.facingClock > 0)
					{
						this.rotateTroop(battleTroop4);
					}
					// A defender still turning skips its action timer this tick. A turn that
					// finishes here lets it act right away.
					if (battleTroop4.facingClock == 0)
					{
						battleTroop4.animClock--;
						if (battleTroop4.animClock <= 0)
						{
							battleTroop4.animClock = 2;
							battleTroop4.animFrame++;
						}
						if (battleTroop4.moveTime > 0)
						{
							battleTroop4.moveTime--;
							if (battleTroop4.shootingArrow)
							{
								if (battleTroop4.moveTime != 0)
								{
									continue;
								}
								battleTroop4.shootingArrow = false;
								battleTroop4.arrow = null;
							}
							if (battleTroop4.attackingEnemy && battleTroop4.moveTime == 0)
							{
								if (this.stopAllFighting)
								{
									battleTroop4.attackingEnemy = false;
								}
								else if (!this.castleLayout.isAttacker(battleTroop4.otherX, battleTroop4.otherY))
								{
									battleTroop4.attackingEnemy = false;
								}
								else
								{
									CastleElement castleElement3 = null;
									float meleeDamageAmount2 = this.getMeleeDamageAmount(battleTroop4.elementType);
									float num20 = this.castleLayout.damageTroop(battleTroop4.otherX, battleTroop4.otherY, out castleElement3, meleeDamageAmount2);
									if (num20 < 0f || castleElement3 == null)
									{
										battleTroop4.attackingEnemy = false;
									}
									else
									{
										int unitMaxDamage2 = this.getUnitMaxDamage(castleElement3.elementType);
										if (num20 >= (float)unitMaxDamage2)
										{
											this.attackerListRemove((BattleTroop)castleElement3);
											this.captainsList.Remove((BattleTroop)castleElement3);
											this.castleLayout.removeTroop(castleElement3.xPos, castleElement3.yPos, castleElement3.elementID);
											this.addDyingTroop((BattleTroop)castleElement3, false, false);
											flag2 = true;
											battleTroop4.attackingEnemy = false;
										}
										else
										{
											battleTroop4.moveTime = this.getMeleeDamageRate(battleTroop4.elementType);
										}
									}
								}
							}
						}
						else
						{
							battleTroop4.moving = false;
							// A pikeman's block recharges by one tick while it is idle, up to
							// Castle_Pikeman_BlockRechargeTime.
							if (battleTroop4.elementType == 73 && battleTroop4.blockClock < this.worldData.Castle_Pikeman_BlockRechargeTime)
							{
								battleTroop4.blockClock++;
							}
							int num21 = -1;
							int num22 = -1;
							int num23 = this.defenderFindNextLocation(battleTroop4.xPos, battleTroop4.yPos, out num21, out num22, battleTroop4.facing);
							// For every result other than 3 (attack), archers look for a missile
							// target. Aggressive defenders look for a move target, with type 78
							// and sally-forth troops using knight targeting.
							switch (num23)
							{
							case 1:
								if (battleTroop4.elementType == 72)
								{
									if (!this.stopAllFighting && this.findDefendingArcherMissileTarget(battleTroop4))
									{
										continue;
									}
								}
								else if (battleTroop4.aggressiveDefender)
								{
									if (battleTroop4.elementType == 78 || battleTroop4.elementID >= this.baseSallyForthElemID)
									{
										this.findKnightMoveTarget(battleTroop4);
									}
									else
									{
										this.findTargetForAggressiveDefender(battleTroop4);
									}
								}
								break;
							case 2:
								if (battleTroop4.elementType == 72)
								{
									if (!this.stopAllFighting && this.findDefendingArcherMissileTarget(battleTroop4))
									{
										continue;
									}
								}
								else if (battleTroop4.aggressiveDefender)
								{
									if (battleTroop4.elementType == 78 || battleTroop4.elementID >= this.baseSallyForthElemID)
									{
										this.findKnightMoveTarget(battleTroop4);
									}
									else
									{
										this.findTargetForAggressiveDefender(battleTroop4);
									}
								}
								break;
							case 3:
								this.attackTroop(battleTroop4, num21, num22);
								battleTroop4.currentRoute = null;
								// A fully charged pikeman that attacks also blocks its target and
								// spends the whole charge.
								if (battleTroop4.elementType == 73 && battleTroop4.blockClock >= this.worldData.Castle_Pikeman_BlockRechargeTime)
								{
									battleTroop4.blockClock = 0;
									this.blockTroop(num21, num22);
								}
								break;
							case 4:
								if (battleTroop4.elementType == 72)
								{
									if (!this.stopAllFighting && this.findDefendingArcherMissileTarget(battleTroop4))
									{
										continue;
									}
								}
								else if (battleTroop4.aggressiveDefender)
								{
									if (battleTroop4.elementType == 78 || battleTroop4.elementID >= this.baseSallyForthElemID)
									{
										this.findKnightMoveTarget(battleTroop4);
									}
									else
									{
										this.findTargetForAggressiveDefender(battleTroop4);
									}
								}
								break;
							case 5:
								if (battleTroop4.elementType == 72)
								{
									if (!this.stopAllFighting && this.findDefendingArcherMissileTarget(battleTroop4))
									{
										continue;
									}
								}
								else if (battleTroop4.aggressiveDefender)
								{
									if (battleTroop4.elementType == 78 || battleTroop4.elementID >= this.baseSallyForthElemID)
									{
										this.findKnightMoveTarget(battleTroop4);
									}
									else
									{
										this.findTargetForAggressiveDefender(battleTroop4);
									}
								}
								break;
							}
						}
					}
				}
			}
			this.lastDefenderMaxX = num18;
			this.lastDefenderMaxY = num19;
			this.lastDefenderMinX = num16;
			this.lastDefenderMinY = num17;
			if (!this.wolfCamp && !this.stopAllFighting)
			{
				// Four fixed turret slots. Each fires when its clock reaches 0, and reloads at the
				// normal arrow frequency after a shot or re-checks after 6 ticks when no target
				// was found.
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
				foreach (BattleBuilding battleBuilding2 in this.turretList)
				{
					battleBuilding2.turretClock--;
					if (battleBuilding2.turretClock <= 0)
					{
						if (this.findTurretBuildingTarget(battleBuilding2))
						{
							// Turret buildings reload from turretArrowFrequencies[2], halved when
							// CARDTYPE_EXPERT_TURRETS is set.
							battleBuilding2.turretClock = this.turretArrowFrequencies[2];
							if (this.CARDTYPE_EXPERT_TURRETS)
							{
								battleBuilding2.turretClock /= 2;
							}
						}
						else
						{
							battleBuilding2.turretClock = 6;
						}
					}
				}
				foreach (BattleBuilding battleBuilding3 in this.ballistaList)
				{
					this.runBallista(battleBuilding3);
				}
				foreach (BattleBuilding battleBuilding4 in this.bombardList)
				{
					this.runBombard(battleBuilding4);
				}
			}
			if (list3 != null)
			{
				foreach (BattleTroop battleTroop5 in list3)
				{
					// Each oil pot is counted once and removed from the defender list. It is
					// always cleared from the layout, even if already counted.
					if (!this.castleElementsDestroyed.Contains(battleTroop5.elementID))
					{
						this.castleElementsDestroyed.Add(battleTroop5.elementID);
						if (battleTroop5.reinforcement)
						{
							switch (battleTroop5.elementType)
							{
							case 70:
								this.numReinforcementPeasantsKilled++;
								break;
							case 71:
								this.numReinforcementSwordsmenKilled++;
								break;
							case 72:
								this.numReinforcementArchersKilled++;
								break;
							case 73:
								this.numReinforcementPikemenKilled++;
								break;
							}
						}
						if (battleTroop5.elementType == 78 || battleTroop5.elementID >= this.baseSallyForthElemID)
						{
							this.castleElementsDestroyedNOT.Add(battleTroop5.elementID);
						}
						this.defenderListRemove(battleTroop5);
					}
					this.castleLayout.removeTroop(battleTroop5.xPos, battleTroop5.yPos, battleTroop5.elementID);
				}
			}
			List<BattleTroop> list4 = null;
			foreach (BattleTroop battleTroop6 in this.captainsList)
			{
				// A captain's ability fires when its timer reaches 0. The captain is then removed
				// from captainsList, so each ability fires only once.
				if (battleTroop6.captainsTimerTicks > 0)
				{
					battleTroop6.captainsTimerTicks--;
					if (battleTroop6.captainsTimerTicks == 0)
					{
						if (list4 == null)
						{
							list4 = new List<BattleTroop>();
						}
						list4.Add(battleTroop6);
						byte elementType = battleTroop6.elementType;
						if (elementType <= 107)
						{
							if (elementType != 101)
							{
								switch (elementType)
								{
								case 102:
								{
									int num24 = 0;
									int num25 = 0;
									// The diagonals x==y and x+y==117 choose the nearest map edge
									// midpoint as the volley origin, for example (58,117) when the
									// captain is closest to the y=117 edge. The target defaults to
									// the centre (58,58) unless cataTargData has an entry for this
									// tile.
									if (battleTroop6.xPos < battleTroop6.yPos)
									{
										if (117 - battleTroop6.xPos < battleTroop6.yPos)
										{
											num24 = 58;
											num25 = 117;
										}
										else
										{
											num24 = 0;
											num25 = 58;
										}
									}
									else if (117 - battleTroop6.xPos < battleTroop6.yPos)
									{
										num24 = 117;
										num25 = 58;
									}
									else
									{
										num24 = 58;
										num25 = 0;
									}
									int num26 = BALLISTA_FIRE_RATE;
									int num27 = 58;
									int num28 = 58;
									int num29 = 4;
									foreach (CastleCombat.tempCatapultData tempCatapultData in this.cataTargData)
									{
										if (tempCatapultData.xPos == battleTroop6.xPos && tempCatapultData.yPos == battleTroop6.yPos)
										{
											num27 = tempCatapultData.xTarg;
											num28 = tempCatapultData.yTarg;
											break;
										}
									}
									for (int j = 0; j < num26; j++)
									{
										int num30 = num27;
										int num31 = num28;
										int num32 = 0;
										int num33 = 0;
										// Rejection sampling picks an offset inside a circle of
										// radius 4. The start point uses half of that offset, so
										// the arrows fan out.
										do
										{
											num32 = this.combatRand.Next(-num29, num29 + 1);
											num33 = this.combatRand.Next(-num29, num29 + 1);
										}
										while (num32 * num32 + num33 * num33 > num29 * num29);
										num30 += num32;
										num31 += num33;
										// Arrow firing delay is 0, 30 or 60 plus 0–6 ticks, which
										// spreads the volley over several waves. Volley arrows
										// deal 10x damage.
										int num34 = this.combatRand.Next(3);
										num34 *= 30;
										num34 += this.combatRand.Next(7);
										int newX = Math.Max(0, Math.Min(117, num24 + num32 / 2));
										int newY = Math.Max(0, Math.Min(117, num25 + num33 / 2));
										BattleArrow battleArrow = new BattleArrow();
										BattleArrow battleArrow2 = battleArrow;
										int arrowID = this.arrowID;
										this.arrowID = arrowID + 1;
										battleArrow2.ID = arrowID;
										battleArrow.arrowTargetTroop = null;
										battleArrow.startX = newX;
										battleArrow.startY = newY;
										battleArrow.defender = false;
										battleArrow.initArrow(this, num30, num31);
										battleArrow.firingDelay = num34;
										battleArrow.damageToDo *= 10f;
										this.arrowList.Add(battleArrow);
										if (this.soundTracking)
										{
											this.arrowSounds.Enqueue((long)this.TickValue);
										}
									}
									flag2 = true;
									break;
								}
								case 103:
								{
									int num35 = 0;
									int num36 = 0;
									if (battleTroop6.xPos < battleTroop6.yPos)
									{
										if (117 - battleTroop6.xPos < battleTroop6.yPos)
										{
											num35 = 58;
											num36 = 117;
										}
										else
										{
											num35 = 0;
											num36 = 58;
										}
									}
									else if (117 - battleTroop6.xPos < battleTroop6.yPos)
									{
										num35 = 117;
										num36 = 58;
									}
									else
									{
										num35 = 58;
										num36 = 0;
									}
									int num37 = ARROW_FACE16_ENE;
									int num38 = 58;
									int num39 = 58;
									foreach (CastleCombat.tempCatapultData tempCatapultData2 in this.cataTargData)
									{
										if (tempCatapultData2.xPos == battleTroop6.xPos && tempCatapultData2.yPos == battleTroop6.yPos)
										{
											num38 = tempCatapultData2.xTarg;
											num39 = tempCatapultData2.yTarg;
											break;
										}
									}
									for (int k = 0; k < num37; k++)
									{
										// Rock delay is 0–120 in steps of 30, plus 0, 5 or 10, and
										// is then doubled. The start point is jittered by -3..2
										// and clamped to 0..117. Volley rocks hit buildings only.
										int num40 = this.combatRand.Next(5);
										num40 *= 30;
										num40 += this.combatRand.Next(3) * 5 + this.combatRand.Next(1);
										int num41 = this.combatRand.Next(6) - 3;
										int num42 = this.combatRand.Next(6) - 3;
										int num43 = Math.Max(0, Math.Min(117, num35 + num41));
										int num44 = Math.Max(0, Math.Min(117, num36 + num42));
										RockMissile rockMissile = this.startMissileMotion(num43, num44, num38, num39, true);
										rockMissile.firingDelay = num40;
										rockMissile.isFromVolley = true;
										rockMissile.firingDelay *= 2;
										rockMissile.damageUnits = false;
									}
									flag2 = true;
									break;
								}
								case 104:
									if (this.soundTracking)
									{
										this.captainBattleCrySounds.Enqueue((long)this.TickValue);
									}
									{
										// Battle cry and rally cry affect attackers whose squared
										// distance is below 25, meaning within 5 tiles of the
										// captain.
										int num45 = 25;
										using (List<BattleTroop>.Enumerator enumerator = this.attackerList.GetEnumerator())
										{
											while (enumerator.MoveNext())
											{
												BattleTroop battleTroop7 = enumerator.Current;
												if ((battleTroop7.xPos - battleTroop6.xPos) * (battleTroop7.xPos - battleTroop6.xPos) + (battleTroop7.yPos - battleTroop6.yPos) * (battleTroop7.yPos - battleTroop6.yPos) < num45)
												{
													battleTroop7.captainsBonusDamageClock = CAPTAIN_BATTLE_CRY_DURATION;
												}
											}
											break;
										}
									}
								}
							}
							else
							{
								if (this.soundTracking)
								{
									this.captainRallyCrySounds.Enqueue((long)this.TickValue);
								}
								int num46 = 25;
								foreach (BattleTroop battleTroop8 in this.attackerList)
								{
									if ((battleTroop8.xPos - battleTroop6.xPos) * (battleTroop8.xPos - battleTroop6.xPos) + (battleTroop8.yPos - battleTroop6.yPos) * (battleTroop8.yPos - battleTroop6.yPos) < num46)
									{
										battleTroop8.captainsHealAnimClock = CAPTAIN_RALLY_CRY_DURATION;
									}
								}
							}
						}
					}
				}
			}
			if (list4 != null)
			{
				foreach (BattleTroop item2 in list4)
				{
					this.captainsList.Remove(item2);
				}
			}
			List<BattleArrow> list5 = null;
			foreach (BattleArrow battleArrow3 in this.arrowList)
			{
				// Delayed arrows stay still until their delay runs out. initArrow is called when
				// the arrow is released.
				if (battleArrow3.firingDelay > 0)
				{
					battleArrow3.firingDelay--;
					if (battleArrow3.firingDelay != 0)
					{
						continue;
					}
					battleArrow3.initArrow(this);
				}
				battleArrow3.travelledDist += this.worldData.Castle_ArcherArrow_ArrowSpeed;
				// The arrow lands 8 units short of its full distance. Arrows shorter than
				// DEFAULT_TROOP_MOVE_SPEED must travel the whole way.
				int num47 = 8;
				if (battleArrow3.fullDist < DEFAULT_TROOP_MOVE_SPEED)
				{
					num47 = 0;
				}
				if (battleArrow3.travelledDist >= battleArrow3.fullDist - (float)num47)
				{
					if (list5 == null)
					{
						list5 = new List<BattleArrow>();
					}
					list5.Add(battleArrow3);
					// Untargeted arrows hit whatever troop is on the target tile when they land.
					// Oil pots and empty tiles take no damage.
					if (battleArrow3.arrowTargetTroop == null)
					{
						battleArrow3.arrowTargetTroop = (BattleTroop)this.castleLayout.getTroopElement(battleArrow3.targetX, battleArrow3.targetY);
						if (battleArrow3.arrowTargetTroop == null || battleArrow3.arrowTargetTroop.elementType == 75)
						{
							continue;
						}
					}
					// Attacker arrows landing on attackers do 1% damage. Pikemen take half arrow
					// damage.
					if (!battleArrow3.defender && !battleArrow3.arrowTargetTroop.defender)
					{
						battleArrow3.damageToDo *= 0.01f;
					}
					if (battleArrow3.arrowTargetTroop.elementType != 73)
					{
						battleArrow3.arrowTargetTroop.damage += (float)battleArrow3.damageToDo;
					}
					else
					{
						battleArrow3.arrowTargetTroop.damage += (float)battleArrow3.damageToDo / 2f;
					}
					battleArrow3.arrowTargetTroop.hitByArrow = true;
					int unitMaxDamage3 = this.getUnitMaxDamage(battleArrow3.arrowTargetTroop.elementType);
					if (battleArrow3.arrowTargetTroop.damage >= (float)unitMaxDamage3)
					{
						if (!battleArrow3.arrowTargetTroop.defender)
						{
							this.attackerListRemove(battleArrow3.arrowTargetTroop);
							this.captainsList.Remove(battleArrow3.arrowTargetTroop);
						}
						else
						{
							this.defenderListRemove(battleArrow3.arrowTargetTroop);
						}
						this.castleLayout.removeTroop(battleArrow3.arrowTargetTroop.xPos, battleArrow3.arrowTargetTroop.yPos, battleArrow3.arrowTargetTroop.elementID);
						bool flag10 = false;
						// Only these defender types are added to castleElementsDestroyed, and each
						// only once. Reinforcement kill counters change only when the troop was
						// added here for the first time.
						switch (battleArrow3.arrowTargetTroop.elementType)
						{
						case 70:
						case 71:
						case 72:
						case 73:
						case 77:
						case 78:
						case 85:
						case 89:
							if (!this.castleElementsDestroyed.Contains(battleArrow3.arrowTargetTroop.elementID))
							{
								this.castleElementsDestroyed.Add(battleArrow3.arrowTargetTroop.elementID);
								flag10 = true;
								if (battleArrow3.arrowTargetTroop.elementType == 78 || battleArrow3.arrowTargetTroop.elementID >= this.baseSallyForthElemID)
								{
									this.castleElementsDestroyedNOT.Add(battleArrow3.arrowTargetTroop.elementID);
								}
							}
							break;
						}
						if (flag10 && battleArrow3.arrowTargetTroop.reinforcement)
						{
							switch (battleArrow3.arrowTargetTroop.elementType)
							{
							case 70:
								this.numReinforcementPeasantsKilled++;
								break;
							case 71:
								this.numReinforcementSwordsmenKilled++;
								break;
							case 72:
								this.numReinforcementArchersKilled++;
								break;
							case 73:
								this.numReinforcementPikemenKilled++;
								break;
							}
						}
						this.addDyingTroop(battleArrow3.arrowTargetTroop, true, false);
						flag2 = true;
					}
				}
			}
			if (list5 != null)
			{
				foreach (BattleArrow item3 in list5)
				{
					this.arrowList.Remove(item3);
				}
			}
			List<RockMissile> list6 = null;
			foreach (RockMissile rockMissile2 in this.rocksList)
			{
				// moveMissile returns true on impact. Bombard rocks hurt troops in a 7x7 square,
				// skipping edge rows and columns 0 and 118. Catapult rocks hit the centre tile
				// plus a four-tile splash.
				if (this.moveMissile(rockMissile2))
				{
					if (this.rockChipCallback != null)
					{
						this.rockChipCallback(rockMissile2);
					}
					bool flag11 = false;
					if (rockMissile2.bombard)
					{
						this.bombardTargetsHit.Clear();
						for (int l = -3; l <= 3; l++)
						{
							int num48 = rockMissile2.targX + l;
							if (num48 > 0 && num48 < 118)
							{
								for (int m = -3; m <= 3; m++)
								{
									int num49 = rockMissile2.targY + m;
									if (num49 > 0 && num49 < 118 && this.missileDamageTroopBombard(num48, num49))
									{
										flag2 = true;
									}
								}
							}
						}
					}
					else
					{
						if (rockMissile2.damageUnits && this.missileDamageTroop(rockMissile2.targX, rockMissile2.targY, this.worldData.Castle_Catapult_UnitDamage))
						{
							flag2 = true;
						}
						// flag11 ends up holding the result of the last splash call only, and it
						// chooses between the hit and land sound.
						if (this.missileDamageInfrastructure(rockMissile2.targX, rockMissile2.targY, this.worldData.Castle_Catapult_BuildingDamage, out flag11, rockMissile2.isFromVolley))
						{
							flag = true;
						}
						if (this.missileDamageInfrastructure(rockMissile2.targX + 1, rockMissile2.targY, this.worldData.Castle_Catapult_BuildingSplashDamage, out flag11, rockMissile2.isFromVolley))
						{
							flag = true;
						}
						if (this.missileDamageInfrastructure(rockMissile2.targX - 1, rockMissile2.targY, this.worldData.Castle_Catapult_BuildingSplashDamage, out flag11, rockMissile2.isFromVolley))
						{
							flag = true;
						}
						if (this.missileDamageInfrastructure(rockMissile2.targX, rockMissile2.targY - 1, this.worldData.Castle_Catapult_BuildingSplashDamage, out flag11, rockMissile2.isFromVolley))
						{
							flag = true;
						}
						if (this.missileDamageInfrastructure(rockMissile2.targX, rockMissile2.targY + 1, this.worldData.Castle_Catapult_BuildingSplashDamage, out flag11, rockMissile2.isFromVolley))
						{
							flag = true;
						}
					}
					if (this.soundTracking)
					{
						if (flag11)
						{
							this.rockHitsSounds.Enqueue((long)this.TickValue);
						}
						else
						{
							this.rockLandsSounds.Enqueue((long)this.TickValue);
						}
					}
					if (list6 == null)
					{
						list6 = new List<RockMissile>();
					}
					list6.Add(rockMissile2);
				}
			}
			if (list6 != null)
			{
				foreach (RockMissile item4 in list6)
				{
					this.rocksList.Remove(item4);
				}
			}
			foreach (BattleBuilding battleBuilding5 in this.buildingsList)
			{
				if (battleBuilding5.animating)
				{
					battleBuilding5.animClock++;
					if (battleBuilding5.animClock >= 8)
					{
						battleBuilding5.animClock = 0;
						battleBuilding5.animFrame++;
					}
				}
			}
			// With no non-catapult attackers left the battle ends. In a pillage battle it still
			// counts as an attacker win if some troops escaped with loot.
			if (!flag4)
			{
				this.battleEnded = true;
				this.battleAttackerVictory = false;
				if (this.pillageBattle && this.attackersOffMapList.Count > 0)
				{
					this.battleAttackerVictory = true;
				}
			}
			else if (flag6)
			{
				// In pillage mode 0, reaching the centre ends pillaging (the clock is set to -1),
				// which switches to mode 1 below instead of ending the battle.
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
			// Switching to mode 1 picks up to pillagePercent non-catapult attackers nearest the
			// centre to carry loot, using an insertion sort by squared distance. Carriers stop
			// fighting and act on the next tick.
			if (this.pillageBattle && this.pillageBattleMode == 0 && this.pillageClock < 0)
			{
				this.pillageBattleMode = 1;
				int num52 = this.pillagePercent;
				if (num52 > 0 && !this.ransackMode && !this.raidMode)
				{
					CastleCombat.PillageSortClass[] array = new CastleCombat.PillageSortClass[num52];
					for (int n = 0; n < num52; n++)
					{
						array[n] = new CastleCombat.PillageSortClass();
					}
					using (List<BattleTroop>.Enumerator enumerator = this.attackerList.GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							BattleTroop battleTroop9 = enumerator.Current;
							bool flag12 = false;
							if (battleTroop9.elementType != 94)
							{
								int num53 = (battleTroop9.xPos - 59) * (battleTroop9.xPos - 59) + (battleTroop9.yPos - 59) * (battleTroop9.yPos - 59);
								for (int num54 = 0; num54 < num52; num54++)
								{
									if (array[num54].test(num53))
									{
										for (int num55 = num52 - 1; num55 > num54; num55--)
										{
											array[num55] = array[num55 - 1];
										}
										array[num54] = new CastleCombat.PillageSortClass();
										array[num54].dist = num53;
										array[num54].troop = battleTroop9;
										flag12 = true;
										break;
									}
								}
							}
							if (!flag12)
							{
								num52 = this.pillagePercent;
							}
						}
					}
					foreach (CastleCombat.PillageSortClass pillageSortClass in array)
					{
						if (pillageSortClass.troop != null)
						{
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
				// The route map is rebuilt every time the mode switches, so troops route toward
				// the exit.
				this.buildAttackerRouteMap(true);
			}
			if (this.updateTunnellors())
			{
				flag2 = true;
			}
			// The short-circuit means that at most one of these three updates runs each tick. Any
			// of them clears flag5, which skips the sally-forth map rebuild.
			if (this.updateSallyForth() || this.updateSurpriseAttack() || this.updateLastStand())
			{
				flag2 = true;
				flag5 = false;
			}
			if (flag)
			{
				// In tunnel mode, sally-forth peasants become type 79 before the layout rebuild.
				if (this.tunnelMode > 0)
				{
					foreach (BattleTroop battleTroop10 in this.defenderList)
					{
						if (battleTroop10.elementType == 70 && battleTroop10.elementID >= this.baseSallyForthElemID)
						{
							battleTroop10.elementType = 79;
						}
					}
				}
				// The layout, obstacle map and route map must be rebuilt in this order after
				// infrastructure changes, since the maps are derived from the layout.
				CastlesCommon.buildCastleLayoutCombatRebuild(this.getElementListCached(this.newElementsCreated), ref this.castleLayout, this.newElementsCreated);
				this.newElementsCreated = false;
				this.buildObstacleMap();
				this.buildAttackerRouteMap(true);
				if (flag5)
				{
					this.buildSallyForthMap();
				}
				return true;
			}
			if (flag2)
			{
				return true;
			}
			return false;
		}
	}
}
