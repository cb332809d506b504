/*
 * Runs the quest system on a one-second tick. Each tick it first fails timed-out quests that have
 * no extension cost, then a few frames later starts quests whose start conditions are now met and
 * completes started quests whose completion conditions are met. Each condition holds quest
 * actions, and each action is checked against one of three sources: the player's inventory, a
 * timer, or the current slot's log of atomic actions. Log entries are filtered by type, quest
 * start time, area and what/with/from entities, and their amounts are then summed. Started,
 * completed and failed quests live in per-slot lists on ParseObjects.instance.CurrentUserObritras,
 * indexed by SaveController.CurrentSlot, which almost every method reads or rewrites.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Survival.Interface.Game.Offer;
using Survival.Timer;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;
using Random = UnityEngine.Random;

namespace Survival.Obritra
{
	public class ObritraChecker : MonoBehaviour
	{
		/// <summary>
		/// Static handle to the last injected instance; it is set in Init, so it is only usable
		/// after injection has run.
		/// </summary>
		public static ObritraChecker Instance;

		/// <summary>
		/// Filled in Start from ParseObjects.instance.obritra, but CheckStarts reads that source
		/// directly rather than this field.
		/// </summary>
		public ObritraConfigCollection Obritras;
		/// <summary>
		/// Maps quest action type names to atomic action type names, with the same pairs
		/// CheckActionType tests, plus ButtonAction to AtomicButton.
		/// </summary>
		public Dictionary<string, string> ActionToAtomics;

		private AtomicActionChecker _atomicChecker;
		/// <summary>
		/// Public panel refreshed after quests start, fail or complete; _panelQuest below is the
		/// injected reference that gets hidden when the shop opens.
		/// </summary>
		public  PanelQuest     Panel;
		private RewardPanel    _rewardPanel;
		private QuestInfoPanel _questInfoPanel;
		private GoToShop       _goToShop;
		private PanelQuest     _panelQuest;
		private TimerChecker   _timerChecker;

		/// <summary>
		/// Holds the one-second interval subscription; it is cleared on quit and on scene unload.
		/// </summary>
		private CompositeDisposable _disposables = new CompositeDisposable();
		/// <summary>
		/// Holds the two frame-delayed subscriptions created by each CheckObritras call;
		/// CheckCompletes' callback clears it once both have run.
		/// </summary>
		private CompositeDisposable delayTimers  = new CompositeDisposable();

		public bool InDrag = false;

		private void LoadObritras()
		{
			Obritras = ParseObjects.instance.obritra;
		}

		/// <summary>
		/// Zenject calls this before Start, so the collaborators and Instance are ready when the
		/// first tick fires.
		/// </summary>
		[Inject]
		public void Init(AtomicActionChecker atomicChecker, RewardPanel panel, QuestInfoPanel questInfoPanel,
			TimerChecker
				timerChecker, GoToShop goTo, PanelQuest panelQuest)
		{
			Instance = this;

			ActionToAtomics = new Dictionary<string, string>
			{
				{"Get", "AtomicGet"},
				{"Time", "AtomicTime"},
				{"Use", "AtomicUse"},
				{"Destruction", "AtomicDestruction"},
				{"Accustom", "AtomicAccustom"},
				{"Spend", "AtomicSpend"},
				{"Implement", "AtomicImplement"},
				{"Resurrect", "AtomicResurrect"},
				{"CallPet", "AtomicCallPet"},
				{"ButtonAction", "AtomicButton"}
			};

			_atomicChecker = atomicChecker;
			_rewardPanel   = panel;

			_questInfoPanel = questInfoPanel;
			_timerChecker   = timerChecker;
			_goToShop       = goTo;
			_panelQuest     = panelQuest;
		}

		/// <summary>
		/// Loads quest definitions and starts the tick; the interval uses the unscaled main-thread
		/// scheduler, so it keeps running while game time is paused or slowed.
		/// </summary>
		private void Start()
		{
			LoadObritras();

			SceneManager.sceneUnloaded += ClearDisposables;
			Observable.Interval(TimeSpan.FromSeconds(1), Scheduler.MainThreadIgnoreTimeScale).Subscribe(
				x =>
				{
					// Only slots 0 to 2 are valid; any other value means no save is loaded, and
					// the per-slot list lookups below would be out of range.
					if (SaveController.CurrentSlot < 0 || SaveController.CurrentSlot > 2)
					{
						return;
					}

					// Timer failures run before the start and complete checks, so a quest that
					// failed this tick is already out of Started when completion is checked.
					CheckTimer();
					CheckObritras();
				}).AddTo(_disposables);
		}

		/// <summary>
		/// Inclusive at both ends: an action at exactly startTime or endTime counts.
		/// </summary>
		public bool CheckTime(DateTime startTime, DateTime endTime, DateTime actTime)
		{
			if (actTime <= endTime && startTime <= actTime)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Exclusive at both ends, unlike CheckTime. With min 10:00 and max 10:05, an action at
		/// 10:00 is rejected.
		/// </summary>
		public bool CheckWhen(AtomicAction action, DateTime min, DateTime max)
		{
			if (action.Time > min && action.Time < max)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Tests the cast types in a fixed order, and the first type that matches with a null What
		/// returns false at once. AtomicButton is not tested, so a named what-filter never matches
		/// a button action.
		/// </summary>
		public bool CheckWhatName(AtomicAction action, ActionEntityWhat item)
		{
			if (action.Cast(out AtomicGet get))
			{
				if (get.What == null)
					return false;
				if (get.What.Name == item.Name)
					return true;
			}

			if (action.Cast(out AtomicDestruction destruction))
			{
				if (destruction.What == null)
					return false;
				if (destruction.What.Name == item.Name)
					return true;
			}

			if (action.Cast(out AtomicDrop drop))
			{
				if (drop.What == null)
					return false;
				if (drop.What.Name == item.Name)
					return true;
			}

			if (action.Cast(out AtomicSpend spend))
			{
				if (spend.What == null)
					return false;
				if (spend.What.Name == item.Name)
					return true;
			}

			if (action.Cast(out AtomicUse use))
			{
				if (use.What == null)
					return false;
				if (use.What.Name == item.Name)
					return true;
			}

			if (action.Cast(out AtomicAccustom accustom))
			{
				if (accustom.What == null)
					return false;
				if (accustom.What.Name == item.Name)
					return true;
			}

			if (action.Cast(out AtomicCallPet pet))
			{
				if (pet.What == null)
					return false;
				if (pet.What.Name == item.Name)
					return true;
			}

			if (action.Cast(out AtomicImplement implement))
			{
				if (implement.What == null)
					return false;
				if (implement.What.Name == item.Name)
					return true;
			}

			if (action.Cast(out AtomicResurrect resurrect))
			{
				if (resurrect.What == null)
					return false;
				if (resurrect.What.Name == item.Name)
					return true;
			}

			return false;
		}

		public bool CheckWhatAmount<T>(IEnumerable<T> actions, float amount) where T : AtomicAction =>
			CheckWhatAmount(actions, amount, out _, out _);

		/// <summary>
		/// Adds up What.Amount over every action of the ten handled atomic types, skipping entries
		/// whose What is null. It reports how far the total falls short of amount and whether the
		/// target is reached.
		/// </summary>
		public bool CheckWhatAmount<T>(IEnumerable<T> actions, float amount, out float difference, out float sum)
			where T : AtomicAction
		{
			sum = 0;

			foreach (var act in actions)
			{
				if (act.Cast(out AtomicGet get))
				{
					if (get.What == null)
						continue;
					sum += get.What.Amount;
					continue;
				}

				if (act.Cast(out AtomicDestruction destruction))
				{
					if (destruction.What == null)
						continue;
					sum += destruction.What.Amount;
					continue;
				}

				if (act.Cast(out AtomicDrop drop))
				{
					if (drop.What == null)
						continue;
					sum += drop.What.Amount;
					continue;
				}

				if (act.Cast(out AtomicSpend spend))
				{
					if (spend.What == null)
						continue;
					sum += spend.What.Amount;
					continue;
				}

				if (act.Cast(out AtomicUse use))
				{
					if (use.What == null)
						continue;
					sum += use.What.Amount;
					continue;
				}

				if (act.Cast(out AtomicAccustom accustom))
				{
					if (accustom.What == null)
						continue;
					sum += accustom.What.Amount;
					continue;
				}

				if (act.Cast(out AtomicCallPet pet))
				{
					if (pet.What == null)
						continue;
					sum += pet.What.Amount;
					continue;
				}

				if (act.Cast(out AtomicImplement implement))
				{
					if (implement.What == null)
						continue;
					sum += implement.What.Amount;
					continue;
				}

				if (act.Cast(out AtomicResurrect resurrect))
				{
					if (resurrect.What == null)
						continue;
					sum += resurrect.What.Amount;
					continue;
				}

				if (act.Cast(out AtomicButton button))
				{
					if (button.What == null)
						continue;
					sum += button.What.Amount;
				}
			}

			// Positive while the target is not reached and negative once it is passed.
			// DiffEntities and SkipAction use this value to price a proportional skip.
			difference = amount - sum;

			// Both sides are truncated to int before comparing. With sum 2.9 and amount 3 the test
			// is 2 >= 3, so it returns false; with sum 3.4 it is 3 >= 3, so it returns true.
			if ((int) sum >= (int) amount)
				return true;
			return false;
		}

		/// <summary>
		/// Matches on instrument Subtype only. Only Get, Destruction and Implement atomic actions
		/// carry a With that is checked here.
		/// </summary>
		public bool CheckWhereWithInstrumentCategory(AtomicAction action, ActionEntityWhereWithInstrument instrument)
		{
			if (action.Cast<AtomicGet>(out var get) && get.With.Cast(out ActionEntityWhereWithInstrument getInstrument) &&
			    getInstrument.Subtype == instrument.Subtype)
				return true;

			if (action.Cast<AtomicDestruction>(out var destruction) &&
			    destruction.With.Cast(out ActionEntityWhereWithInstrument destructionInstrument) &&
			    destructionInstrument.Subtype == instrument.Subtype)
				return true;

			if (action.Cast<AtomicImplement>(out var implement) &&
			    implement.With.Cast(out ActionEntityWhereWithInstrument implementInstrument) &&
			    implementInstrument.Subtype == instrument.Subtype)
				return true;


			return false;
		}

		/// <summary>
		/// True when the action's What is of entity type T (or derived from it), for any of the
		/// nine what-carrying atomic types except button.
		/// </summary>
		public bool CheckWhatActionEntityType<T>(AtomicAction action) where T : ActionEntityWhat
		{
			if (action.Cast<AtomicGet>(out var get) && get.What is T)
				return true;
			if (action.Cast<AtomicDestruction>(out var destruction) && destruction.What is T)
				return true;
			if (action.Cast<AtomicDrop>(out var drop) && drop.What is T)
				return true;
			if (action.Cast<AtomicSpend>(out var spend) && spend.What is T)
				return true;
			if (action.Cast<AtomicUse>(out var use) && use.What is T)
				return true;
			if (action.Cast<AtomicAccustom>(out var accustom) && accustom.What is T)
				return true;
			if (action.Cast<AtomicCallPet>(out var pet) && pet.What is T)
				return true;
			if (action.Cast<AtomicImplement>(out var implement) && implement.What is T)
				return true;
			if (action.Cast<AtomicResurrect>(out var resurrect) && resurrect.What is T)
				return true;

			return false;
		}

		/// <summary>
		/// Builds a new list, so a null whats array passes every action through unchanged. For each
		/// what entry, the actions it matches are appended. An action matched by two entries is
		/// added twice, and its amount then counts twice in CheckWhatAmount.
		/// </summary>
		private IEnumerable<T> FillListByWhat<T>(IEnumerable<T> coordCol, ActionEntityWhat[] whats) where T : AtomicAction
		{
			var resCol = new List<T>();

			if (whats == null)
			{
				foreach (var coordItem in coordCol)
				{
					resCol.Add(coordItem);
				}

				return resCol;
			}

			foreach (var what in whats)
			{
				// A named entry matches by name; an unnamed entry matches by category: item or
				// currency Subtype.
				if (what.Name != string.Empty)
				{
					var toAdd = coordCol.AsEnumerable().Where(q => CheckWhatName(q, what));
					foreach (var add in toAdd)
						resCol.Add(add);
				}
				else
				{
					if (what.Cast(out ActionEntityWhatItem item))
					{
						var toAdd = coordCol.AsEnumerable()
							.Where(q => CheckWhatItemCategory(q, item));
						foreach (var add in toAdd)
							resCol.Add(add);
					}

					if (what.Cast(out ActionEntityWhatCurrency currency))
					{
						var toAdd = coordCol.AsEnumerable()
							.Where(q => CheckWhatCurrencyCategory(q, currency));
						foreach (var add in toAdd)
							resCol.Add(add);
					}

					// An unnamed dino entry applies no filter and appends the whole input.
					if (what.Cast(out ActionEntityWhatDino dino))
					{
						foreach (var coordItem in coordCol)
						{
							resCol.Add(coordItem);
						}
					}
				}
			}

			return resCol;
		}

		/// <summary>
		/// Same pattern as FillListByWhat for the with-entity: null keeps everything, a name
		/// matches by name, and an unnamed instrument or currency entry matches by Subtype.
		/// </summary>
		private IEnumerable<T> FillListByWhereWith<T>(IEnumerable<T> coordCol, ActionEntityWhereWith[] whereWiths)
			where T : AtomicAction
		{
			var resCol = new List<T>();

			if (whereWiths == null)
			{
				foreach (var coordItem in coordCol)
				{
					resCol.Add(coordItem);
				}

				return resCol;
			}

			foreach (var whereWith in whereWiths)
			{
				if (whereWith.Name != string.Empty)
				{
					var toAdd = coordCol.AsEnumerable().Where(q => CheckWhereWithName(q, whereWith));
					foreach (var add in toAdd)
						resCol.Add(add);
				}
				else
				{
					if (whereWith.Cast(out ActionEntityWhereWithInstrument inst))
					{
						var toAdd = coordCol.AsEnumerable()
							.Where(q => CheckWhereWithInstrumentCategory(q, inst));
						foreach (var add in toAdd)
							resCol.Add(add);
					}
					else if (whereWith.Cast(out ActionEntityWhereWithCurrency curr))
					{
						var toAdd = coordCol.AsEnumerable()
							.Where(q => CheckWhereWithCurrencyCategory(q, curr));
						foreach (var add in toAdd)
							resCol.Add(add);
					}
					else
					{
						// An unnamed with-entry of any other kind appends every input action
						// unfiltered.
						foreach (var coordItem in coordCol)
						{
							resCol.Add(coordItem);
						}
					}
				}
			}

			return resCol;
		}

		/// <summary>
		/// Each from-entry keeps actions whose From has the same runtime entity type. A named entry
		/// must also match the name first. Results from several entries are concatenated.
		/// </summary>
		private IEnumerable<T> FillListByWhereFrom<T>(IEnumerable<T> coordCol, ActionEntityWhereFrom[] whereFroms)
			where T : AtomicAction
		{
			var resCol = new List<T>();

			if (whereFroms == null)
			{
				foreach (var coordItem in coordCol)
				{
					resCol.Add(coordItem);
				}

				return resCol;
			}

			for (int i = 0; i < whereFroms.Length; i++)
			{
				var whereFrom = whereFroms[i];

				if (whereFrom.Name != string.Empty)
				{
					var named    = coordCol.AsEnumerable().Where(q => CheckWhereFromName(q, whereFrom)).ToList();
					var matching = named.AsEnumerable().Where(q => CheckWhereFromType(q, whereFrom));
					foreach (var add in matching)
						resCol.Add(add);
				}
				else
				{
					var matching = coordCol.AsEnumerable().Where(q => CheckWhereFromType(q, whereFrom));
					foreach (var add in matching)
						resCol.Add(add);
				}
			}

			return resCol;
		}

		/// <summary>
		/// Selects the log entries that count toward a quest action. It keeps the atomic type
		/// matching U, drops entries before the quest's StartTime and outside the action's area,
		/// then applies the what, with and from filters that U declares.
		/// </summary>
		private IEnumerable<T> FillAtomicActionList<T, U>(List<T> list, U act, Obritra obritra)
			where T : AtomicAction where U : Action, new()
		{
			List<T> typeActions = new List<T>();

			for (int i = 0; i < list.Count; i++)
			{
				// CheckActionType pairs a quest action type with its atomic type, for example
				// Spend with AtomicSpend; types it does not list yield nothing.
				if (CheckActionType(list[i], typeof(U)))
				{
					typeActions.Add(list[i]);
				}
			}

			var castActions = new List<T>();
			foreach (var currAct in typeActions)
			{
				if (currAct.Cast(out T castAction))
				{
					castActions.Add(castAction);
				}
			}

			var currentGenericAtomicActions = castActions.AsEnumerable();

			var start = obritra.Properties.StartTime;

			// Only entries recorded at or after StartTime count, so entries logged before
			// StartObritra or the last AddTime do not.
			currentGenericAtomicActions = currentGenericAtomicActions
				.Where(q => CheckTime(start, DateTime.MaxValue, q.Time));

			// A null Coords on the action accepts any position; see CheckCoordinates.
			currentGenericAtomicActions = currentGenericAtomicActions
				.Where(q => CheckCoordinates(act.Coords, q.Position.X, q.Position.Z));

			var type            = typeof(U);
			// Not every action type declares Whats, Withs or Froms, so the fields are looked up by
			// name via reflection and a filter runs only when the field exists.
			var fieldInfos      = type.GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
			var whatFieldInfoQ  = fieldInfos.AsEnumerable().Where(q => q.Name == "Whats");
			var fromFieldInfoQ  = fieldInfos.AsEnumerable().Where(q => q.Name == "Froms");
			var withFieldInfoQ  = fieldInfos.AsEnumerable().Where(q => q.Name == "Withs");

			// The filters run in the order what, with, from. Each one materialises a list, so the
			// deferred time and area filters are evaluated inside the first filter that runs.
			if (whatFieldInfoQ.Any())
			{
				currentGenericAtomicActions =
					FillListByWhat(currentGenericAtomicActions, whatFieldInfoQ.First().GetValue(act) as ActionEntityWhat[]);
			}

			if (withFieldInfoQ.Any())
			{
				currentGenericAtomicActions =
					FillListByWhereWith(currentGenericAtomicActions,
						withFieldInfoQ.First().GetValue(act) as ActionEntityWhereWith[]);
			}

			if (fromFieldInfoQ.Any())
			{
				currentGenericAtomicActions =
					FillListByWhereFrom(currentGenericAtomicActions,
						fromFieldInfoQ.First().GetValue(act) as ActionEntityWhereFrom[]);
			}

			// If U declares none of the three fields, the result is still the deferred query and
			// is evaluated when CheckWhatAmount enumerates it.
			return currentGenericAtomicActions;
		}

		/// <summary>
		/// Once act.Check is true it stays true without re-reading the log; otherwise the filtered
		/// log amounts are compared with act.Amount and the result is stored in act.Check.
		/// </summary>
		private bool CheckObritraGenericAction<T, U>(List<T> list, U act, Obritra obritra)
			where T : AtomicAction
			where U : Action, new()
		{
			if (act.Check)
				return true;

			var currentGenericAtomicActions = FillAtomicActionList<T, U>(list, act, obritra);

			return act.Check = CheckWhatAmount(currentGenericAtomicActions, act.Amount);
		}

		/// <summary>
		/// True when the log holds any death recorded at or after the quest's StartTime; this
		/// method applies no position test.
		/// </summary>
		private bool CheckDeathInZone<T>(List<T> list, Obritra obritra) where T : AtomicAction
		{
			var deathActions = list.AsEnumerable().Where(q => q.Cast(out AtomicDeath _));

			var currentGenericAtomicActions = new List<AtomicDeath>();
			foreach (var deathAction in deathActions)
			{
				if (deathAction.Cast(out AtomicDeath death))
					currentGenericAtomicActions.Add(death);
			}

			var start = obritra.Properties.StartTime;

			currentGenericAtomicActions = currentGenericAtomicActions
				.Where(q => CheckTime(start, DateTime.MaxValue, q.Time)).ToList();

			if (currentGenericAtomicActions.Any())
				return true;

			return false;
		}

		/// <summary>
		/// Reads whether the action's timer has reached time.Amount. Getting no value for it falls
		/// back to the slot's game-start timer, and getting none there throws. It can also fail the
		/// quest on a death, and it zeroes the timer while the player is outside the action's area.
		/// </summary>
		private bool CheckTimer<T>(List<T> list, Time time, Obritra obritra) where T : AtomicAction
		{
			var expired = _timerChecker.CheckTimer(time.TimerGuid, time.Amount);
			if (!expired.HasValue)
			{
				expired = _timerChecker.CheckTimer(_timerChecker.Timers.GamestartTimers[SaveController.CurrentSlot],
					time.Amount);

				if (!expired.HasValue)
					throw new ArgumentOutOfRangeException();
			}

			// FailObritra removes the quest from Started during the check; CheckCompletes detects
			// this afterwards.
			if (time.Accumulate && CheckDeathInZone(list, obritra)) FailObritra(obritra);

			// Uses the player's live position, not the logged positions, so leaving the rectangle
			// resets progress on every tick spent outside it.
			if (!CheckCoordinates(time.Coords, SceneIsland.instance.player.position.x,
				SceneIsland.instance.player.position.z))
				_timerChecker.ZeroTimer(time.TimerGuid);

			return expired.Value;
		}

		/// <summary>
		/// Counts what the player holds now, by template id when a name is given or else by weapon
		/// subtype, and divides by get.Amount. For example, 3 held with Amount 4 gives 0.75.
		/// </summary>
		private float PercentInventory(Get get, out float sum)
		{
			sum = 0;

			foreach (var what in get.Whats)
			{
				if (what.Cast(out ActionEntityWhatItem item))
				{
					if (item.Name != string.Empty)
					{
						sum += MyPlayer.instance.items.GetItemCountByTemplateId(item.Name);
					}
					else if (item.Subtype != WeaponType.None)
					{
						sum += MyPlayer.instance.items.GetSubtypeCountByTemplateSubtype(item.Subtype);
					}
				}
			}

			return sum / get.Amount;
		}

		/// <summary>
		/// Same counting as PercentInventory, but it is a snapshot: because CheckAllConditions
		/// rewrites Check each tick, the result can go back to false if items leave the inventory.
		/// </summary>
		public bool CheckInventory(Get get)
		{
			int sum = 0;

			foreach (var what in get.Whats)
			{
				if (what.Cast(out ActionEntityWhatItem item))
				{
					if (item.Name != string.Empty)
					{
						sum += MyPlayer.instance.items.GetItemCountByTemplateId(item.Name);
					}
					else if (item.Subtype != WeaponType.None)
					{
						sum += MyPlayer.instance.items.GetSubtypeCountByTemplateSubtype(item.Subtype);
					}
				}
			}

			return sum >= get.Amount;
		}

		/// <summary>
		/// Routes each quest action to its check. A Get reads the log only when Accumulate is set
		/// and the inventory otherwise. Time uses its timer, and every other listed type uses the
		/// filtered log. Unlisted types return false.
		/// </summary>
		public bool CheckObritraAction(List<AtomicAction> list, Action action, Obritra obritra)
		{
			if (action.Cast(out Get get))
			{
				if (get.Accumulate)
					return CheckObritraGenericAction(list, get, obritra);
				return CheckInventory(get);
			}

			if (action.Cast(out Time time))
				return CheckTimer(list, time, obritra);

			if (action.Cast(out Use use))
				return CheckObritraGenericAction(list, use, obritra);

			if (action.Cast(out Destruction destruction))
				return CheckObritraGenericAction(list, destruction, obritra);

			if (action.Cast(out Accustom accustom))
				return CheckObritraGenericAction(list, accustom, obritra);

			if (action.Cast(out Spend spend))
				return CheckObritraGenericAction(list, spend, obritra);

			if (action.Cast(out Implement implement))
				return CheckObritraGenericAction(list, implement, obritra);

			if (action.Cast(out Resurrect resurrect))
				return CheckObritraGenericAction(list, resurrect, obritra);

			if (action.Cast(out CallPet pet))
				return CheckObritraGenericAction(list, pet, obritra);

			if (action.Cast(out ButtonAction buttonAction))
				return CheckObritraGenericAction(list, buttonAction, obritra);

			return false;
		}

		/// <summary>
		/// Keeps every action without a Weight and replaces all weighted ones with a single one
		/// drawn in proportion to weight; the chosen action is appended at the end of the list.
		/// </summary>
		private void SetActionByWeight(ref Condition condition)
		{
			var probActions = condition.Actions.Where(q => q.Weight != null).ToList();
			float maxValue = 0f;

			List<float> list = new List<float>();
			foreach (var act in probActions)
			{
				maxValue += act.Weight.Value;
				list.Add(maxValue);
			}

			var   rnd = Random.Range(0f, maxValue);
			int   i   = 0;

			// No weighted actions means nothing to draw, and the condition is left unchanged.
			if (list.Count < 1)
			{
				return;
			}

			// Cumulative sums locate the draw. Weights 1 and 3 give the list [1, 4]; a draw of 2.5
			// passes 1 and stops at index 1, picking the second action.
			while (rnd > list[i])
			{
				i += 1;
			}

			// All weighted entries are removed before the winner is added back, so it appears
			// exactly once.
			foreach (var act in probActions)
			{
				condition.Actions.Remove(act);
			}

			var actionToAdd = probActions[i];
			condition.Actions.Add(actionToAdd);
		}

		/// <summary>
		/// Without MaxAmount the amount is fixed; otherwise a float in the range Amount to
		/// MaxAmount is drawn.
		/// </summary>
		private void SetRandomAmount(ref Action action)
		{
			if (!action.MaxAmount.HasValue)
			{
				action.CurrentAmount = action.Amount;
			}
			else
			{
				action.CurrentAmount = Random.Range(action.Amount, (float) action.MaxAmount);
			}
		}

		/// <summary>
		/// Every condition must pass; an empty condition list therefore passes. Each action's Check
		/// is overwritten from CheckObritraAction on every call.
		/// </summary>
		private bool CheckAllConditions(List<AtomicAction> list, ref List<Condition> conditions, ref Obritra obritra)
		{
			List<bool> results = new List<bool>();

			foreach (var condition in conditions)
			{
				int needCompleted;
				// A Choice of 0 means all actions are needed; otherwise at least Choice of them.
				// For example, Choice 2 over 3 actions passes with any 2 done.
				if (condition.Choice == 0)
					needCompleted = condition.Actions.Count;
				else
					needCompleted = condition.Choice;

				int sumCheck = 0;
				foreach (var action in condition.Actions)
				{
					action.Check = CheckObritraAction(list, action, obritra);

					if (action.Check)
					{
						sumCheck += 1;
					}
				}

				if (sumCheck >= needCompleted)
					results.Add(true);
				else
					results.Add(false);
			}

			// Results are collected for every condition before any is rejected, so every action is
			// evaluated (and its timer side effects run) even when an earlier condition fails.
			foreach (var result in results)
			{
				if (!result)
					return false;
			}

			return true;
		}

		/// <summary>
		/// The start conditions are evaluated against the full log; quest properties such as
		/// StartTime are not yet set at this point.
		/// </summary>
		public bool CheckObritraStart(List<AtomicAction> list, ref Obritra obritra)
		{
			return CheckAllConditions(list, ref obritra.Starts, ref obritra);
		}

		/// <summary>
		/// A quest without Properties gets neither a StartTime nor a timer.
		/// </summary>
		private void SetTimer(Obritra obritra)
		{
			if (obritra.Properties == null)
				return;

			// Setting StartTime here is what makes log filtering count only actions done after
			// this moment.
			obritra.Properties.StartTime = MyNetworkTime.Instance.GetTimeUTC();

			// A timer value of zero, within float epsilon, means the quest is untimed, so no timer
			// is registered.
			if (obritra.Properties.Timer == null || Math.Abs(obritra.Properties.Timer.Timer) < float.Epsilon)
				return;

			obritra.Properties.Timer.TimerGuid = _timerChecker.AddTimer();
		}

		/// <summary>
		/// Each Time action gets its own timer, registered when the quest starts.
		/// </summary>
		private void SetConditionActionTimer(ref Time time)
		{
			time.TimerGuid = _timerChecker.AddTimer();
		}

		/// <summary>
		/// Prepares the completion conditions: it draws weighted actions, clears Check and rolls
		/// amounts. It then sets the quest and per-action timers, records the start and adds the
		/// quest to the slot's Started list. Some quest names also advance the tutorial.
		/// </summary>
		private void StartObritra(Obritra obritra)
		{
			obritra.Quest.Claimed = false;
			for (int i = 0; i < obritra.Completes.Count; i++)
			{
				var curCondition = obritra.Completes[i];

				SetActionByWeight(ref curCondition);

				// The copy is written back because it was passed by ref and may be a separate
				// value.
				obritra.Completes[i] = curCondition;

				for (int j = 0; j < obritra.Completes[i].Actions.Count; j++)
				{
					var curAction = obritra.Completes[i].Actions[j];

					curAction.Check = false;

					SetRandomAmount(ref curAction);

					obritra.Completes[i].Actions[j] = curAction;
				}
			}

			// Must run after the reset loop and before the Time timers, so StartTime marks the
			// moment the quest becomes active.
			SetTimer(obritra);

			foreach (var condition in obritra.Completes)
			{
				foreach (var action in condition.Actions)
				{
					if (action.Cast(out Time time))
						SetConditionActionTimer(ref time);
				}
			}

			Analytics.QuestStart(obritra.Name);

			// The same instance held in the definitions is added, so later changes to Check,
			// timers and repeats are visible through both.
			ParseObjects.instance.CurrentUserObritras.Started[SaveController.CurrentSlot].Add(obritra);

			if (obritra.Name.Equals("quest_002"))
			{
				SceneTutorial.instance.tutorialController.NextStepEnergy();
			}

			if (obritra.Name.Equals("quest_003"))
			{
				SceneTutorial.instance.tutorialController.NextStepRope();
			}

			if (obritra.Name.Equals("quest_006"))
			{
				SceneTutorial.instance.tutorialController.NextStepHunt();
			}

			if (obritra.Name.Equals("quest_007"))
			{
				SceneTutorial.instance.tutorialController.NextStepBonFire();
			}
		}

		/// <summary>
		/// Walks each group of quest definitions and starts those whose start conditions are met.
		/// Quests without a Weight start directly; weighted candidates in a group compete, and one
		/// is drawn in proportion to weight.
		/// </summary>
		private void CheckStarts()
		{
			for (int i = 0; i < ParseObjects.instance.obritra.Incindents.Length; i++)
			{
				List<Obritra>    obritras = new List<Obritra>();
				IEnumerable<Obritra> started = ParseObjects.instance.CurrentUserObritras.Started[SaveController.CurrentSlot];
				IEnumerable<Obritra> groupObritras = ParseObjects.instance.obritra.Incindents[i].Incindents;
				// Uses the default equality of the quest type, not ObritraNameComparer as the
				// later checks do.
				var notMultiStartable =
					started.Intersect(groupObritras).ToList();
				bool weightedStarted = false;
				if (notMultiStartable.Any())
				{
					foreach (var obritra in notMultiStartable)
					{
						if (obritra.Weight is float)
							weightedStarted = true;
					}
				}

				// While any weighted quest of the group is running, the group is skipped entirely,
				// so at most one weighted quest per group runs.
				if (weightedStarted)
				{
					continue;
				}

				for (int j = 0; j < ParseObjects.instance.obritra.Incindents[i].Incindents.Length; j++)
				{
					if (ParseObjects.instance.CurrentUserObritras.Started[SaveController.CurrentSlot]
						.Contains(ParseObjects.instance.obritra.Incindents[i].Incindents[j],
							new ObritraNameComparer()))
						continue;

					// a completed quest starts again when its reward is claimed (ClaimReward)
					if (ParseObjects.instance.CurrentUserObritras.Completed[SaveController.CurrentSlot]
						.Contains(ParseObjects.instance.obritra.Incindents[i].Incindents[j],
							new ObritraNameComparer()))
						continue;

					// Completed quests were already skipped above, so this block only acts on
					// failed quests. A failed quest may start again only when it has a Repeats
					// setting whose Repeats count is not 0.
					if (ParseObjects.instance.CurrentUserObritras.Completed[SaveController.CurrentSlot]
							.Contains(ParseObjects.instance.obritra.Incindents[i].Incindents[j],
								new ObritraNameComparer())
						|| ParseObjects.instance.CurrentUserObritras.Failed[SaveController.CurrentSlot]
							.Contains(ParseObjects.instance.obritra.Incindents[i].Incindents[j],
								new ObritraNameComparer()))
					{
						if (ParseObjects.instance.obritra.Incindents[i].Incindents[j].Properties.Repeats == null)
							continue;
						if (ParseObjects.instance.obritra.Incindents[i].Incindents[j].Properties.Repeats.Repeats ==
						    0 &&
						    ParseObjects.instance.obritra.Incindents[i].Incindents[j].Properties.Repeats.Repeats !=
						    null)
							continue;
					}

					// Passed by ref into the definition array, so CheckAllConditions writes Check
					// values onto the definition itself.
					if (CheckObritraStart(
						_atomicChecker.Log.AtomicActionsSlot[SaveController.CurrentSlot],
						ref ParseObjects.instance.obritra.Incindents[i].Incindents[j]))
					{
						// An unweighted quest starts immediately, and several may start in one
						// pass.
						if (ParseObjects.instance.obritra.Incindents[i].Incindents[j].Weight == null)
						{
							StartObritra(ParseObjects.instance.obritra.Incindents[i].Incindents[j]);
							UpdateQuestScrolls();
						}
						else
						{
							obritras.Add(ParseObjects.instance.obritra.Incindents[i].Incindents[j]);
						}
					}
				}

				float maxValue = 0f;

				List<float> list = new List<float>();

				foreach (var inc in obritras)
				{
					if (inc.Weight == null)
						continue;

					maxValue += inc.Weight.Value;
					list.Add(maxValue);
				}

				// Weights 2 and 3 give the list [2, 5]; a draw of 4.1 passes 2 and selects the
				// candidate at index 1.
				var rnd = Random.Range(0f, maxValue);
				int start = 0;

				if (list.Count < 1)
				{
					continue;
				}

				while (rnd > list[start])
				{
					start += 1;
				}

				StartObritra(obritras[start]);
				UpdateQuestScrolls();
			}
		}

		// the quest panel and the closed scroll show a quest that has just started
		private void UpdateQuestScrolls()
		{
			// The refresh is deferred through the main-thread scheduler instead of running inline
			// during the list updates.
			Observable.Timer(TimeSpan.FromTicks(5), Scheduler.MainThreadIgnoreTimeScale)
				.Subscribe(x =>
				{
					Panel.UpdateQuestScroll();
					Panel.MenuQuestContainer.UpdateQuestScroll();
				});
		}

		/// <summary>
		/// Buys another run of a quest. It uses the stored instance found by name in Completed, or
		/// else in Started, charges the repeat cost, raises the repeat counters and removes the
		/// quest from both lists so CheckStarts can start it again.
		/// </summary>
		public void AddRepeat(Obritra obritra)
		{
			if (ParseObjects.instance.CurrentUserObritras.Completed[SaveController.CurrentSlot].Contains(obritra,
				new ObritraNameComparer()))
			{
				obritra = ParseObjects.instance.CurrentUserObritras.Completed[SaveController.CurrentSlot].ToList()
					.Find(x => x.Name == obritra.Name);
			}
			else if (ParseObjects.instance.CurrentUserObritras.Started[SaveController.CurrentSlot].Contains(obritra,
				new ObritraNameComparer()))
			{
				obritra = ParseObjects.instance.CurrentUserObritras.Started[SaveController.CurrentSlot].ToList()
					.Find(x => x.Name == obritra.Name);
			}

			// A repeat without a Cost cannot be bought, and a Count below 1 means no purchases
			// remain.
			if (obritra.Properties.Repeats.Cost == null)
				return;

			if (obritra.Properties.Repeats.Count != null && obritra.Properties.Repeats.Count.Value < 1)
				return;

			// If the balance is short, the shop opens and both quest panels close without charging
			// anything. A currency other than gold or crystal eggs charges nothing.
			switch (obritra.Properties.Repeats.Currency)
			{
				case Currency.GOLD:
					if (Balance.golds < obritra.Properties.Repeats.Cost.Value)
					{
						_goToShop.PanelShow(Currency.GOLD);
						_questInfoPanel.Hide();
						_panelQuest.Hide();
						return;
					}

					Balance.golds -= obritra.Properties.Repeats.Cost.Value;
					break;
				case Currency.CRYSTAL_EGG:
					if (Balance.crystalEgg < obritra.Properties.Repeats.Cost.Value)
					{
						_goToShop.PanelShow(Currency.CRYSTAL_EGG);
						_questInfoPanel.Hide();
						_panelQuest.Hide();
						return;
					}

					Balance.crystalEgg -= obritra.Properties.Repeats.Cost.Value;
					break;
			}

			// The next price grows by Ratio: a Cost of 100 with Ratio 1.5 becomes 150.
			obritra.Properties.Repeats.Repeats += 1;
			obritra.Properties.Repeats.Cost *= obritra.Properties.Repeats.Ratio;
			if (obritra.Properties.Repeats.Count != null)
				obritra.Properties.Repeats.Count -= 1;

			if (ParseObjects.instance.CurrentUserObritras.Completed[SaveController.CurrentSlot].ToList().Contains(
				obritra, new ObritraNameComparer()))
			{
				ParseObjects.instance.CurrentUserObritras.Completed[SaveController.CurrentSlot].Remove(obritra);
			}

			if (ParseObjects.instance.CurrentUserObritras.Started[SaveController.CurrentSlot].ToList().Contains(
				obritra, new ObritraNameComparer()))
			{
				ParseObjects.instance.CurrentUserObritras.Started[SaveController.CurrentSlot].Remove(obritra);
			}

			// Being absent from Started and Completed (and now having Repeats above 0) lets
			// CheckStarts start the quest again once its start conditions hold.
			CheckStarts();
		}

		/// <summary>
		/// Returns Amount minus the filtered log sum for the current slot; for example, 7 counted
		/// toward 10 gives 3.
		/// </summary>
		private float DiffEntities<T>(T act, Obritra obritra) where T : Action, new()
		{
			var currentGenericAtomicActions = FillAtomicActionList<AtomicAction, T>(
				_atomicChecker.Log.AtomicActionsSlot[SaveController.CurrentSlot], act, obritra);

			CheckWhatAmount(currentGenericAtomicActions, act.Amount, out var difference, out var sum);

			return difference;
		}

		/// <summary>
		/// Each completion condition gets an equal share of 1, split equally over its actions. With
		/// two conditions, one of which has two actions, each of those actions is worth 0.25.
		/// Choice is not taken into account here.
		/// </summary>
		public float ComputeCompletionPercentage(Obritra obritra)
		{
			float sum = 0.0f;
			
			float denPart = 1.0f / obritra.Completes.Count;
			foreach (var complete in obritra.Completes)
			{
				float denAction = denPart / complete.Actions.Count;
				
				foreach (var action in complete.Actions)
				{
					float actionCompletion;
					if (action.Check)
					{
						actionCompletion = 1.0f;
					}
					else
					{
						// Progress above the target is clamped, so an overshoot cannot raise the
						// quest's share past its weight.
						actionCompletion = Mathf.Clamp(PercentEntities(action, obritra), 0.0f, 1.0f);
					}
					
					sum += actionCompletion * denAction;
				}
			}

			return sum;
		}

		public float PercentEntities(Action action, Obritra obritra)
		{
			return PercentEntities(action, obritra, out _);
		}

		/// <summary>
		/// Ratio of progress to target for one action, using the same source as CheckObritraAction:
		/// log, inventory or timer.
		/// </summary>
		public float PercentEntities(Action action, Obritra obritra, out float sum)
		{
			if (action.Cast(out Get get))
			{
				if (get.Accumulate)
					return PercentGenericEntities(get, obritra, out sum);
				return PercentInventory(get, out sum);
			}

			if (action.Cast(out Use use))
				return PercentGenericEntities(use, obritra, out sum);

			if (action.Cast(out Time time))
				return PercentTimer(time, out sum);

			if (action.Cast(out Destruction destruction))
				return PercentGenericEntities(destruction, obritra, out sum);

			if (action.Cast(out Accustom accustom))
				return PercentGenericEntities(accustom, obritra, out sum);

			if (action.Cast(out Spend spend))
				return PercentGenericEntities(spend, obritra, out sum);

			if (action.Cast(out Implement implement))
				return PercentGenericEntities(implement, obritra, out sum);

			if (action.Cast(out Resurrect resurrect))
				return PercentGenericEntities(resurrect, obritra, out sum);

			if (action.Cast(out CallPet pet))
				return PercentGenericEntities(pet, obritra, out sum);

			if (action.Cast(out ButtonAction buttonAction))
				return PercentGenericEntities(buttonAction, obritra, out sum);

			return PercentTimer(time, out sum);
		}

		public float PercentTimer(Time time) => PercentTimer(time, out _);

		/// <summary>
		/// Elapsed timer time over the target; 30 of 120 seconds gives 0.25.
		/// </summary>
		public float PercentTimer(Time time, out float sum)
		{
			sum = _timerChecker.ProceedTimer(time.TimerGuid);
			return sum / time.Amount;
		}

		public float PercentGenericEntities<T>(T act, Obritra obritra) where T : Action, new()
		{
			return PercentGenericEntities(act, obritra, out _);
		}

		/// <summary>
		/// Same filtered log sum as the completion check, divided by act.Amount; values above 1 are
		/// possible.
		/// </summary>
		public float PercentGenericEntities<T>(T act, Obritra obritra, out float sum) where T : Action, new()
		{
			var currentGenericAtomicActions = FillAtomicActionList<AtomicAction, T>(
				_atomicChecker.Log.AtomicActionsSlot[SaveController.CurrentSlot], act, obritra);

			CheckWhatAmount(currentGenericAtomicActions, act.Amount, out var difference, out sum);

			return sum / act.Amount;
		}

		/// <summary>
		/// Pays to mark an action done. A constant switch charges Cost; otherwise the charge is the
		/// remaining difference times Cost, truncated to int. The action is taken by ref so the
		/// caller's copy receives Check.
		/// </summary>
		public void SkipAction<T>(ref T act, Obritra obritra) where T : Action, new()
		{
			if (act.CurrencySkip == null)
				return;

			switch (act.CurrencySkip)
			{
				case Currency.GOLD:
					int goldToSpend;
					if (act.Switch == SkipSwitch.constant)
						goldToSpend = (int) act.Cost;
					else
					{
						// Remaining 3 at a Cost of 10 charges 30; a remaining 2.5 at a Cost of 3
						// gives 7.5, truncated to 7.
						var diff = DiffEntities(act, obritra);
						goldToSpend = (int) (diff * act.Cost);
					}

					// A short balance opens the shop and closes both quest panels, and the action
					// stays unchecked.
					if (Balance.golds < goldToSpend)
					{
						_goToShop.PanelShow(Currency.GOLD);
						_questInfoPanel.Hide();
						_panelQuest.Hide();
						return;
					}

					Balance.golds -= goldToSpend;

					// For accumulated actions this sticks, because CheckObritraGenericAction
					// returns early once Check is true.
					act.Check = true;
					break;
				case Currency.CRYSTAL_EGG:
					int eggToSpend;
					if (act.Switch == SkipSwitch.constant)
						eggToSpend = (int) act.Cost;
					else
					{
						var diff = DiffEntities(act, obritra);
						eggToSpend = (int) (diff * act.Cost);
					}

					if (Balance.crystalEgg < eggToSpend)
					{
						_goToShop.PanelShow(Currency.CRYSTAL_EGG);
						_questInfoPanel.Hide();
						_panelQuest.Hide();
						return;
					}

					Balance.crystalEgg -= eggToSpend;

					act.Check = true;
					break;
				default: break;
			}
		}

		/// <summary>
		/// Fails by index, so callers that remove while iterating must walk Started from the end,
		/// as CheckTimer does.
		/// </summary>
		private void FailObritra(int i)
		{
			var curObritra = ParseObjects.instance.CurrentUserObritras.Started[SaveController.CurrentSlot][i];

			// Lowering the repeat count on failure moves the quest closer to the zero that blocks
			// restarts in CheckStarts.
			if (curObritra.Properties.Repeats != null)
				curObritra.Properties.Repeats.Repeats -= 1;

			ParseObjects.instance.CurrentUserObritras.Failed[SaveController.CurrentSlot].Add(curObritra);
			ParseObjects.instance.CurrentUserObritras.Started[SaveController.CurrentSlot].RemoveAt(i);

			WorldEvents.EventCompleteQuest();
			UpdateQuestScrolls();
		}

		/// <summary>
		/// Finds the started instance by name; unlike the index overload it re-runs CheckStarts at
		/// once, which may restart the quest in the same pass.
		/// </summary>
		public void FailObritra(Obritra obritra)
		{
			var startedObritra = ParseObjects.instance.CurrentUserObritras.Started[SaveController.CurrentSlot].ToList()
				.Find(x => x.Name == obritra.Name);
			if (startedObritra.Properties.Repeats != null && startedObritra.Properties.Repeats.Repeats != null)
				startedObritra.Properties.Repeats.Repeats -= 1;
			ParseObjects.instance.CurrentUserObritras.Failed[SaveController.CurrentSlot].Add(startedObritra);
			ParseObjects.instance.CurrentUserObritras.Started[SaveController.CurrentSlot].Remove(startedObritra);
			CheckStarts();
			WorldEvents.EventCompleteQuest();
		}

		/// <summary>
		/// Localisation keys: quest entities use their name as-is, dino entities use "#" plus the
		/// name, and everything else uses "#GameIcon" + name + "Info".
		/// </summary>
		private void CheckSingleActionWhatEntityPlacer<T>(T actEntity, StringBuilder whatsString)
			where T : ActionEntityWhat
		{
			var type = actEntity.GetType();
			switch (type.Name)
			{
				case nameof(ActionEntityWhatObritra):
					whatsString.Append(Localization.GetText(actEntity.Name));
					break;
				case nameof(ActionEntityWhatDino):
					whatsString.Append(Localization.GetText("#" + actEntity.Name));
					break;
				default:
					whatsString.Append(Localization.GetText("#GameIcon" + actEntity.Name + "Info"));
					break;
			}
		}

		private void CheckSingleActionWhereWithEntityPlacer<T>(T actEntity, StringBuilder withsString)
			where T : ActionEntityWhereWith
		{
			var type = actEntity.GetType();
			switch (type.Name)
			{
				case nameof(ActionEntityWhereWithDino):
					withsString.Append(Localization.GetText("#" + actEntity.Name));
					break;
				default:
					withsString.Append(Localization.GetText("#GameIcon" + actEntity.Name + "Info"));
					break;
			}
		}

		private void CheckSingleActionWhereFromEntityPlacer<T>(T actEntity, StringBuilder fromsString)
			where T : ActionEntityWhereFrom
		{
			var type = actEntity.GetType();
			switch (type.Name)
			{
				case nameof(ActionEntityWhereFromObritra):
					fromsString.Append(Localization.GetText(actEntity.Name));
					break;
				case nameof(ActionEntityWhereFromDino):
					fromsString.Append(Localization.GetText("#" + actEntity.Name));
					break;
				default:
					fromsString.Append(Localization.GetText("#GameIcon" + actEntity.Name + "Info"));
					break;
			}
		}

		/// <summary>
		/// Appends the localised names of the action's Whats, Froms and Withs to three separate
		/// builders, comma-separated.
		/// </summary>
		private void CheckActionSinglePlacer<T>(T act, StringBuilder whatsString, StringBuilder fromsString,
			StringBuilder withsString) where T : Action
		{
			// typeof(T) is the static type, which is why CheckSinglePlacer casts to the concrete
			// action type before calling this.
			var type          = typeof(T);
			var fieldInfos    = type.GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);

			var whatFieldInfoQ =
				fieldInfos.AsEnumerable().Where(q => q.Name == "Whats").ToList();
			var fromFieldInfoQ =
				fieldInfos.AsEnumerable().Where(q => q.Name == "Froms").ToList();
			var withFieldInfoQ =
				fieldInfos.AsEnumerable().Where(q => q.Name == "Withs").ToList();

			if (whatFieldInfoQ.Any())
			{
				if (whatFieldInfoQ.First().GetValue(act) is ActionEntityWhat[] whats)
				{
					for (int i = 0; i < whats.Length; i++)
					{
						if (i > 0)
						{
							whatsString.Append(", ");
						}

						CheckSingleActionWhatEntityPlacer(whats[i], whatsString);
					}
				}
			}

			if (fromFieldInfoQ.Any())
			{
				if (fromFieldInfoQ.First().GetValue(act) is ActionEntityWhereFrom[] froms)
				{
					for (int i = 0; i < froms.Length; i++)
					{
						if (i > 0)
						{
							fromsString.Append(", ");
						}

						CheckSingleActionWhereFromEntityPlacer(froms[i], fromsString);
					}
				}
			}

			if (!withFieldInfoQ.Any()) return;
			if (!(withFieldInfoQ.First().GetValue(act) is ActionEntityWhereWith[] withs)) return;
			for (int i = 0; i < withs.Length; i++)
			{
				if (i > 0)
				{
					withsString.Append(", ");
				}

				CheckSingleActionWhereWithEntityPlacer(withs[i], withsString);
			}
		}

		/// <summary>
		/// Dispatches by runtime type name; Time and ButtonAction are not listed, so nothing is
		/// appended for them.
		/// </summary>
		public void CheckSinglePlacer(Action action, StringBuilder whatsString, StringBuilder fromsString,
			StringBuilder withsString)
		{
			var actionType = action.GetType();
			switch (actionType.Name)
			{
				case nameof(Get):
					CheckActionSinglePlacer(action as Get, whatsString, fromsString, withsString);
					break;
				case nameof(Use):
					CheckActionSinglePlacer(action as Use, whatsString, fromsString, withsString);
					break;
				case nameof(Destruction):
					CheckActionSinglePlacer(action as Destruction, whatsString, fromsString, withsString);
					break;
				case nameof(Accustom):
					CheckActionSinglePlacer(action as Accustom, whatsString, fromsString, withsString);
					break;
				case nameof(Spend):
					CheckActionSinglePlacer(action as Spend, whatsString, fromsString, withsString);
					break;
				case nameof(Resurrect):
					CheckActionSinglePlacer(action as Resurrect, whatsString, fromsString, withsString);
					break;
				case nameof(CallPet):
					CheckActionSinglePlacer(action as CallPet, whatsString, fromsString, withsString);
					break;
				case nameof(Implement):
					CheckActionSinglePlacer(action as Implement, whatsString, fromsString, withsString);
					break;
			}
		}

		/// <summary>
		/// Moves the started quest at index i into Completed, updates tutorial steps and refreshes
		/// the quest panels directly.
		/// </summary>
		private void CompleteObritra(int i)
		{
			var completed = ParseObjects.instance.CurrentUserObritras.Started[SaveController.CurrentSlot][i];
			var existed   = ParseObjects.instance.CurrentUserObritras.Completed[SaveController.CurrentSlot].ToList()
				.Find(x => x.Name == completed.Name);
			// If a completed entry with the same name exists, it is reused, so Completed never
			// gains a duplicate name; the started instance is simply dropped.
			if (existed != null)
				completed = existed;
			else
			{
				ParseObjects.instance.CurrentUserObritras.Completed[SaveController.CurrentSlot].Add(completed);
			}

			Analytics.QuestComplete(completed.Name);

			if (completed.Name == "quest_001" && MyPlayer.instance.tutorial.AppleQuestTutorialStep ==
				Survival.Interface.Game.Tutorial.AppleQuestTutorialStep.Progress)
			{
				SceneTutorial.instance.tutorialController.NextStepQuest();
			}

			if (completed.Name == "quest_002" && MyPlayer.instance.tutorial.EnergyQuestTutorialStep ==
				Survival.Interface.Game.Tutorial.EnergyQuestTutorialStep.Progress)
			{
				SceneTutorial.instance.tutorialController.NextStepEnergy();
			}

			// Removal comes after the tutorial checks, which still read the completed instance.
			ParseObjects.instance.CurrentUserObritras.Started[SaveController.CurrentSlot].RemoveAt(i);

			WorldEvents.EventCompleteQuest();

			Panel.UpdateQuestScroll();
			Panel.MenuQuestContainer.UpdateQuestScroll();
		}

		/// <summary>
		/// Untimed quests never fail here. A timed quest whose timer the TimerChecker returns no
		/// value for causes a throw.
		/// </summary>
		private bool CheckFailTimer(Obritra obritra)
		{
			if (obritra.Properties == null || obritra.Properties.Timer == null ||
			    Math.Abs(obritra.Properties.Timer.Timer) < float.Epsilon)
			{
				return false;
			}

			var expired =
				_timerChecker.CheckTimer(obritra.Properties.Timer.TimerGuid, obritra.Properties.Timer.Timer);
			if (!expired.HasValue)
				throw new ArgumentOutOfRangeException();

			if (expired.Value)
				return true;
			return false;
		}

		/// <summary>
		/// Pads a single digit with a leading zero, so 7 becomes 07.
		/// </summary>
		private void TimerAddZero(int i, ref StringBuilder sB)
		{
			if (i < 10)
				sB.Append('0');
		}

		public string ParseTimer(Obritra obritra)
		{
			return ParseTimer(obritra, out _);
		}

		/// <summary>
		/// Formats the time left as days:hours when at least a day remains, hours:minutes when at
		/// least an hour remains, and otherwise minutes:seconds. It also returns the raw seconds
		/// left.
		/// </summary>
		public string ParseTimer(Obritra obritra, out float timeRes)
		{
			if (obritra.Properties.Timer == null)
			{
				timeRes = 0;
				return string.Empty;
			}

			var timeLeft =
				_timerChecker.LeftTime(obritra.Properties.Timer.TimerGuid, obritra.Properties.Timer.Timer);
			timeRes = timeLeft;
			var timeSpan = TimeSpan.FromSeconds(timeLeft);

			StringBuilder stringBuilder = new StringBuilder();

			if (timeSpan.Days > 0)
			{
				// Days get up to two pad zeros: 3 days and 5 hours gives 003:05, and 12 days gives
				// 012:… .
				TimerAddZero(timeSpan.Days / 10, ref stringBuilder);
				TimerAddZero(timeSpan.Days, ref stringBuilder);
				stringBuilder.Append(timeSpan.Days);
				stringBuilder.Append(":");
			}

			if (timeSpan.Days > 0 || timeSpan.Hours > 0)
			{
				TimerAddZero(timeSpan.Hours, ref stringBuilder);
				stringBuilder.Append(timeSpan.Hours);
				if (timeSpan.Days <= 0) stringBuilder.Append(":");
			}

			if (timeSpan.Days <= 0)
			{
				TimerAddZero(timeSpan.Minutes, ref stringBuilder);
				stringBuilder.Append(timeSpan.Minutes);
				if (timeSpan.Hours <= 0) stringBuilder.Append(":");
			}

			// Seconds only appear when under an hour remains: 4 minutes and 9 seconds gives 04:09.
			if (timeSpan.Days <= 0 && timeSpan.Hours <= 0)
			{
				TimerAddZero(timeSpan.Seconds, ref stringBuilder);
				stringBuilder.Append(timeSpan.Seconds);
			}

			return stringBuilder.ToString();
		}

		/// <summary>
		/// Walks Started from the end because FailObritra(int) removes by index.
		/// </summary>
		private void CheckTimer()
		{
			for (int i = ParseObjects.instance.CurrentUserObritras.Started[SaveController.CurrentSlot].Count - 1;
				i > -1;
				i--)
			{
				if (CheckFailTimer(
					ParseObjects.instance.CurrentUserObritras.Started[SaveController.CurrentSlot][i]))
				{
					// A quest whose timer has a Cost is not failed on expiry; it stays in Started,
					// where AddTime can extend it.
					if (ParseObjects.instance.CurrentUserObritras.Started[SaveController.CurrentSlot][i].Properties
						.Timer.Cost == null)
						FailObritra(i);
				}
			}
		}

		/// <summary>
		/// Buys a fresh timer: it charges Timer.Cost, resets Timer to Count, raises the price by
		/// Ratio and replaces the timer.
		/// </summary>
		public void AddTime(Obritra obritra)
		{
			if (obritra.Properties.Timer.Cost == null)
				return;
			if (ParseObjects.instance.CurrentUserObritras.Completed[SaveController.CurrentSlot].Contains(obritra,
				new ObritraNameComparer()))
			{
				obritra = ParseObjects.instance.CurrentUserObritras.Completed[SaveController.CurrentSlot].ToList()
					.Find(x => x.Name == obritra.Name);
			}
			else if (ParseObjects.instance.CurrentUserObritras.Started[SaveController.CurrentSlot].Contains(obritra,
				new ObritraNameComparer()))
			{
				obritra = ParseObjects.instance.CurrentUserObritras.Started[SaveController.CurrentSlot].ToList()
					.Find(x => x.Name == obritra.Name);
			}

			switch (obritra.Properties.Timer.Currency)
			{
				case Currency.GOLD:
					if (Balance.golds < obritra.Properties.Timer.Cost.Value)
					{
						_goToShop.PanelShow(Currency.GOLD);
						_questInfoPanel.Hide();
						_panelQuest.Hide();
						return;
					}

					Balance.golds -= obritra.Properties.Timer.Cost.Value;
					break;
				case Currency.CRYSTAL_EGG:
					if (Balance.crystalEgg < obritra.Properties.Timer.Cost.Value)
					{
						_goToShop.PanelShow(Currency.CRYSTAL_EGG);
						_questInfoPanel.Hide();
						_panelQuest.Hide();
						return;
					}

					Balance.crystalEgg -= obritra.Properties.Timer.Cost.Value;
					break;
			}

			// Count is the duration restored after each purchase, while Timer is the live limit
			// CheckFailTimer compares against.
			obritra.Properties.Timer.Timer = obritra.Properties.Timer.Count;
			obritra.Properties.Timer.Cost *= obritra.Properties.Timer.Ratio;

			_timerChecker.RemoveTimer(obritra.Properties.Timer.TimerGuid);
			// SetTimer also moves StartTime to now, so log actions recorded before this call stop
			// counting toward accumulated actions.
			SetTimer(obritra);
		}

		/// <summary>
		/// Walks Started from the end because CompleteObritra removes by index.
		/// </summary>
		private void CheckCompletes()
		{
			for (int i = ParseObjects.instance.CurrentUserObritras.Started[SaveController.CurrentSlot].Count - 1;
				i > -1;
				i--)
			{
				var obritra = ParseObjects.instance.CurrentUserObritras.Started[SaveController.CurrentSlot][i];

				bool complete = CheckObritraComplete(
					_atomicChecker.Log.AtomicActionsSlot[SaveController.CurrentSlot],
					ref obritra);
				// a death in an accumulate timer's zone fails the quest during its check: it has left the started list
				if (i >= ParseObjects.instance.CurrentUserObritras.Started[SaveController.CurrentSlot].Count ||
				    ParseObjects.instance.CurrentUserObritras.Started[SaveController.CurrentSlot][i] != obritra)
					continue;

				if (complete)
				{
					CompleteObritra(i);
				}
				else
				{
					// Writes the possibly updated instance, passed by ref above, back into its
					// slot.
					ParseObjects.instance.CurrentUserObritras.Started[SaveController.CurrentSlot][i] = obritra;
				}
			}
		}

		/// <summary>
		/// Does nothing until the slot's game-start timer exists. It schedules the start check and
		/// the completion check on later frames rather than running them inline.
		/// </summary>
		public void CheckObritras()
		{
			if (!_timerChecker.CheckInitStartTimer(SaveController.CurrentSlot))
				return;

			// Starts run after 2 frames and completes after 4, so a quest started this tick is
			// checked for completion in the same tick.
			Observable.EveryUpdate().SampleFrame(2).First().Subscribe(x => { CheckStarts(); })
				.AddTo(delayTimers);

			Observable.EveryUpdate().SampleFrame(4).First()
				.Subscribe(x =>
				{
					CheckCompletes();
					// Clearing disposes both one-shot subscriptions so the next tick starts with
					// an empty set.
					delayTimers.Clear();
				}).AddTo(delayTimers);
		}

		/// <summary>
		/// Evaluates the completion conditions; Check values on the actions are updated as a side
		/// effect.
		/// </summary>
		public bool CheckObritraComplete(List<AtomicAction> list, ref Obritra obritra)
		{
			return CheckAllConditions(list, ref obritra.Completes, ref obritra);
		}

		/// <summary>
		/// Compares the quest action type's name and returns true only for its matching atomic
		/// class; unlisted names return false.
		/// </summary>
		public bool CheckActionType(AtomicAction action, Type t)
		{
			switch (t.Name)
			{
				case nameof(Get):
					if (action is AtomicGet get)
						return true;
					break;
				case nameof(Use):
					if (action is AtomicUse use)
						return true;
					break;
				case nameof(Destruction):
					if (action is AtomicDestruction destr)
						return true;
					break;
				case nameof(Accustom):
					if (action is AtomicAccustom accustom)
						return true;
					break;
				case nameof(Spend):
					if (action is AtomicSpend spend)
						return true;
					break;
				case nameof(Implement):
					if (action is AtomicImplement implement)
						return true;
					break;
				case nameof(Resurrect):
					if (action is AtomicResurrect resurrect)
						return true;
					break;
				case nameof(CallPet):
					if (action is AtomicCallPet pet)
						return true;
					break;
				case nameof(ButtonAction):
					if (action is AtomicButton button)
						return true;
					break;
			}

			return false;
		}

		/// <summary>
		/// Only Get, Spend and Use atomic actions carry a From that is checked here.
		/// </summary>
		public bool CheckWhereFromActionEntityType<T>(AtomicAction action) where T : ActionEntityWhereFrom
		{
			if (action.Cast(out AtomicGet get) && get.From is T)
				return true;
			if (action.Cast(out AtomicSpend spend) && spend.From is T)
				return true;
			if (action.Cast(out AtomicUse use) && use.From is T)
				return true;

			return false;
		}

		/// <summary>
		/// Only Get, Destruction and Implement atomic actions carry a With that is checked here.
		/// </summary>
		public bool CheckWhereWithActionEntityType<T>(AtomicAction action) where T : ActionEntityWhereWith
		{
			if (action.Cast(out AtomicGet     get)         && get.With is T) return true;
			if (action.Cast(out AtomicDestruction destruction) && destruction.With is T) return true;
			if (action.Cast(out AtomicImplement   implement)   && implement.With is T) return true;


			return false;
		}

		/// <summary>
		/// Matches on currency Subtype for the same three atomic types as the instrument check.
		/// </summary>
		public bool CheckWhereWithCurrencyCategory(AtomicAction action, ActionEntityWhereWithCurrency currency)
		{
			if (action.Cast<AtomicGet>(out var get) && get.With.Cast(out ActionEntityWhereWithCurrency getCurrency) &&
			    getCurrency.Subtype == currency.Subtype)
				return true;

			if (action.Cast<AtomicDestruction>(out var destruction) &&
			    destruction.With.Cast(out ActionEntityWhereWithCurrency destructionCurrency) &&
			    destructionCurrency.Subtype == currency.Subtype)
				return true;

			if (action.Cast<AtomicImplement>(out var implement) &&
			    implement.With.Cast(out ActionEntityWhereWithCurrency implementCurrency) &&
			    implementCurrency.Subtype == currency.Subtype)
				return true;


			return false;
		}

		/// <summary>
		/// Name match on With, ignoring actions whose With is null.
		/// </summary>
		public bool CheckWhereWithName(AtomicAction action, ActionEntityWhereWith with)
		{
			if (action.Cast(out AtomicGet get) && get.With != null && get.With.Name == with.Name) return true;
			if (action.Cast(out AtomicDestruction destruction) && destruction.With != null &&
			    destruction.With.Name == with.Name)
				return true;
			if (action.Cast(out AtomicImplement implement) && implement.With != null &&
			    implement.With.Name == with.Name) return true;


			return false;
		}

		/// <summary>
		/// Null coords accept everything. Otherwise the test is strict on all sides: with AX 0 and
		/// BX 10, x = 10 is outside. The z value is compared against AY and BY.
		/// </summary>
		public bool CheckCoordinates(RectCoords coords, float x, float z)
		{
			if (coords == null)
				return true;

			if (x < coords.BX && x > coords.AX && z < coords.BY && z > coords.AY)
				return true;

			return false;
		}

		/// <summary>
		/// Name match on From for Get, Spend and Use atomic actions.
		/// </summary>
		public bool CheckWhereFromName(AtomicAction action, ActionEntityWhereFrom from)
		{
			if (action.Cast(out AtomicGet         get) && get.From.Name         == from.Name) return true;
			if (action.Cast(out AtomicSpend    spend) && spend.From.Name == from.Name) return true;
			if (action.Cast(out AtomicUse          use)   && use.From.Name   == from.Name) return true;
			return false;
		}

		/// <summary>
		/// Reads the action's From field via reflection and compares runtime type names, so any
		/// entity of the same kind matches regardless of its name.
		/// </summary>
		public bool CheckWhereFromType(AtomicAction action, ActionEntityWhereFrom from)
		{
			var type          = action.GetType();
			var fieldInfos    = type.GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
			var fromFieldInfo =
				fieldInfos.AsEnumerable().Where(q => q.Name == "From")
					.ToList();

			if (fromFieldInfo.Any())
			{
				var actionFrom =
					fromFieldInfo.First().GetValue(action) as
						ActionEntityWhereFrom;
				{
					var actionFromType = actionFrom.GetType();
					if (actionFromType.Name == from.GetType().Name)
						return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Matches on currency Subtype across Get, Destruction, Drop, Spend and Use actions.
		/// </summary>
		public bool CheckWhatCurrencyCategory(AtomicAction action, ActionEntityWhatCurrency currency)
		{
			if (action.Cast(out AtomicGet get) && get.What.Cast(out ActionEntityWhatCurrency getCurrency) &&
			    getCurrency.Subtype == currency.Subtype)
				return true;
			if (action.Cast(out AtomicDestruction destruction) &&
			    destruction.What.Cast(out ActionEntityWhatCurrency destructionCurrency) &&
			    destructionCurrency.Subtype ==
			    currency.Subtype)
				return true;
			if (action.Cast(out AtomicDrop drop) && drop.What.Cast(out ActionEntityWhatCurrency dropCurrency) &&
			    dropCurrency.Subtype == currency.Subtype)
				return true;
			if (action.Cast(out AtomicSpend spend) && spend.What.Cast(out ActionEntityWhatCurrency spendCurrency) &&
			    spendCurrency.Subtype ==
			    currency.Subtype)
				return true;
			if (action.Cast(out AtomicUse use) && use.What.Cast(out ActionEntityWhatCurrency useCurrency) &&
			    useCurrency.Subtype == currency.Subtype)
				return true;

			return false;
		}

		/// <summary>
		/// Matches on item Subtype across the same five atomic types.
		/// </summary>
		public bool CheckWhatItemCategory(AtomicAction action, ActionEntityWhatItem item)
		{
			if (action.Cast(out AtomicGet get) && get.What.Cast(out ActionEntityWhatItem getItem) &&
			    getItem.Subtype == item.Subtype)
				return true;
			if (action.Cast(out AtomicDestruction destruction) &&
			    destruction.What.Cast(out ActionEntityWhatItem destructionItem) && destructionItem.Subtype == item.Subtype)
				return true;
			if (action.Cast(out AtomicDrop drop) && drop.What.Cast(out ActionEntityWhatItem dropItem) &&
			    dropItem.Subtype == item.Subtype)
				return true;
			if (action.Cast(out AtomicSpend spend) && spend.What.Cast(out ActionEntityWhatItem spendItem) &&
			    spendItem.Subtype == item.Subtype)
				return true;
			if (action.Cast(out AtomicUse use) && use.What.Cast(out ActionEntityWhatItem useItem) &&
			    useItem.Subtype == item.Subtype)
				return true;

			return false;
		}

		/// <summary>
		/// Gathers every aftermath's items, money and pets into a single reward panel and marks the
		/// quest claimed. It then logs the claim as an atomic implement and, if repeats allow,
		/// restarts the completed quest.
		/// </summary>
		public void ClaimReward(Obritra obritra)
		{
			List<ShopTemplateActionsItems> itemRewards   = new List<ShopTemplateActionsItems>();
			List<ShopTemplateActionsMoney> moneyRewards  = new List<ShopTemplateActionsMoney>();
			List<ShopTemplateActionsPet>   petRewards    = new List<ShopTemplateActionsPet>();

			foreach (var after in obritra.Aftermaths)
			{
				itemRewards.AddRange(after.Items);
			}

			foreach (var after in obritra.Aftermaths)
			{
				moneyRewards.AddRange(after.Money);
			}

			foreach (var after in obritra.Aftermaths)
			{
				petRewards.AddRange(after.Pet);
			}

			obritra.Quest.Claimed = true;

			_rewardPanel.Show(itemRewards.ToArray(), moneyRewards.ToArray(), petRewards.ToArray(), Currency.GOLD,
				new ActionEntityWhereFromObritra {Name = obritra.Name});

			WorldEvents.EventClaimQuest();

			// The claim enters the action log as an Implement of this quest with amount 1, so
			// other quests' conditions on it can count it.
			AtomicActionChecker.AddAction(new AtomicImplement
			{
				Time     = MyNetworkTime.Instance.GetTimeUTC(),
				Position = new Coordinate {X = SceneIsland.instance.player.position.x, Z = SceneIsland.instance.player.position.z},
				What     = new ActionEntityWhatObritra {Amount = 1, Name = obritra.Name}
			});

			if (obritra.Properties != null && obritra.Properties.Repeats != null)
			{
				// A null repeat count means the quest restarts after every claim.
				if (obritra.Properties.Repeats.Repeats == null)
				{
					var obritraCompleted = ParseObjects.instance.CurrentUserObritras.Completed[SaveController.CurrentSlot].ToList()
						.Find(x => x.Name == obritra.Name);
					if (obritraCompleted != null)
					{
						ParseObjects.instance.CurrentUserObritras.Completed[SaveController.CurrentSlot]
							.Remove(obritraCompleted);
						StartObritra(obritraCompleted);
					}
				}
				else
				{
					// The count is lowered first and then tested: with Repeats 2, a claim leaves 1
					// and restarts; the next claim leaves 0, and the quest stays in Completed.
					if (obritra.Properties.Repeats.Repeats > 0)
					{
						obritra.Properties.Repeats.Repeats -= 1;
					}

					if (obritra.Properties.Repeats.Repeats > 0)
					{
						var obritraCompleted =
							ParseObjects.instance.CurrentUserObritras.Completed[SaveController.CurrentSlot].ToList()
								.Find(x => x.Name == obritra.Name);
						if (obritraCompleted != null)
						{
							ParseObjects.instance.CurrentUserObritras.Completed[SaveController.CurrentSlot]
								.Remove(obritraCompleted);
							StartObritra(obritraCompleted);
						}
					}
				}
			}
		}

		public void ShowSelectedQuest(Obritra obritra)
		{
			_questInfoPanel.Show(obritra);
		}

		public void SaveObritras()
		{
			var currentObritras = ParseObjects.instance.CurrentUserObritras;
			ParseObjects.instance.CurrentUserObritras = currentObritras;
		}

		/// <summary>
		/// Only the interval is disposed here; delayTimers is cleared on scene unload.
		/// </summary>
		private void OnApplicationQuit()
		{
			SaveObritras();
			_disposables.Clear();
		}

		private void ClearDisposables(Scene CurrentScene)
		{
			SaveObritras();
			_disposables.Clear();
			delayTimers.Clear();
			// The handler removes itself, so it runs for the first unloaded scene only.
			SceneManager.sceneUnloaded -= ClearDisposables;
		}
	}
}
