/*
 * Runs a two-stage tutorial: in-match steps (turn left, turn right, use an ability), then menu
 * steps (four button clicks). StartExecute waits, then rebuilds a queue of task actions from the
 * saved progress up to the last task id. NextTask starts those actions one at a time. Each task
 * shows a hint text and a marker or cursor, and the matching EventManager handler checks the
 * current task and scene, reports the step to the server and calls NextTask. The task properties
 * write progress to PlayerPrefs, Start reads it back, and an emptied queue triggers a delayed
 * completion report.
 */
using System;
using UnityEngine;
using System.Collections;
using Garmerel.Utils;
using System.Collections.Generic;
using Game.Match;
using Game.Network.RuntimeData;
using DG.Tweening;
using Game.Network.SerializableData;
using Game.UI;
using Game.User;

namespace Game.Managers
{
  public class TutorialManager : Singleton<TutorialManager>
  {
	/// <summary>
	/// Maps each task value to the action that starts it. Both maps are filled once in OnAwake, and
	/// their counts also drive the availability checks.
	/// </summary>
	private readonly Dictionary<EGameTutorialTask, Action> _gameTasks = new Dictionary<EGameTutorialTask, Action>();
	private readonly Dictionary<ELobbyTutorialTask, Action> _lobbyTasks = new Dictionary<ELobbyTutorialTask, Action>();

	private EGameTutorialTask _currentGameTask;
	private ELobbyTutorialTask _currentLobbyTask;

	private float _targetTutorialLabelY;
	private string _nextTutorialText;
	private Action _OnSetTutorialTextEnd;

	/// <summary>
	/// Task ids taken from remote tutorial data by PrepareTasksList. The first entry is the default
	/// start and the last entry is the upper bound of the queue-building loops.
	/// </summary>
	private List<int> _gameTutorialTasks = new List<int>();
	private List<int> _lobbyTutorialTasks = new List<int>();

	/// <summary>
	/// Actions still to run for the current stage, consumed front to back by NextTask.
	/// </summary>
	public Queue<Action> remainingTasks = new Queue<Action>();

	// Cursors
	private GameObject _tutorialCursor;

	/// <summary>
	/// Stage being run, "game" or "lobby", or null when nothing was queued. NextTask and the
	/// completion report both read it.
	/// </summary>
	private string _tutorialStage;

	public bool TutorialAvailable { get; set; }
	public bool IsTutorialCompleteInSession { get; set; }
	/// <summary>
	/// Setting the task also saves it to PlayerPrefs at once, so progress survives a restart. Start
	/// reads the field back without going through this setter.
	/// </summary>
	public EGameTutorialTask CurrenGameTask
	{
	  get { return _currentGameTask; }
	  set
	  {
		_currentGameTask = value;
		PlayerPrefs.SetInt("TutorialGameTask", (int) _currentGameTask);
	  }
	}
	/// <summary>
	/// Same persistence as CurrenGameTask, under its own PlayerPrefs key.
	/// </summary>
	public ELobbyTutorialTask CurrentLobbyTask
	{
	  get { return _currentLobbyTask; }
	  set
	  {
		_currentLobbyTask = value;
		PlayerPrefs.SetInt("TutorialLobbyTask", (int) _currentLobbyTask);
	  }
	}

	#region MonoBehaviour events

	/// <summary>
	/// Handlers are subscribed here and removed in OnDestroy. Each one ignores events unless its
	/// task is current, so they can stay attached the whole time.
	/// </summary>
	protected override void OnAwake()
	{
	  base.OnAwake();

	  EventManager.OnPlayerUseAbility += OnPlayerUseAbility;
	  EventManager.OnLeftTurnCompleted += OnLeftTurnCompleted;
	  EventManager.OnRightTurnCompleted += OnRightTurnCompleted;
	  EventManager.OnClickAbilitiesButton += OnClickAbilitiesButtonComplete;
	  EventManager.OnClickConcreteAbility += OnClickConcreteAbilityComplete;
	  EventManager.OnClickUpdateButton += OnClickUpdateButtonComplete;
	  EventManager.OnClickHandAssignButton += OnClickHandAssignComplete;

	  _gameTasks.Add(EGameTutorialTask.TurnLeft, TurnLeftTask);
	  _gameTasks.Add(EGameTutorialTask.TurnRight, TurnRightTask);
	  _gameTasks.Add(EGameTutorialTask.UseAbility, UseAbilityTask);
	  _gameTasks.Add(EGameTutorialTask.Completed, GameTutorialCompletedTask);

	  _lobbyTasks.Add(ELobbyTutorialTask.ClickAbilitiesButton, ClickAbilitiesButtonTask);
	  _lobbyTasks.Add(ELobbyTutorialTask.ClickConcreteAbility, ClickConcreteAbilityTask);
	  _lobbyTasks.Add(ELobbyTutorialTask.ClickUpdateButton, ClickUpdateButtonTask);
	  _lobbyTasks.Add(ELobbyTutorialTask.ClickHandAssignButton, ClickHandAssignButtonTask);
	  _lobbyTasks.Add(ELobbyTutorialTask.Completed, LobbyTutorialCompletedTask);
	}

	/// <summary>
	/// Restores saved progress into the fields directly, bypassing the setters, so nothing is
	/// written back. Without a key the enum stays at its default 0, which InternalStartExecute
	/// treats as not started and replaces with the first remote id.
	/// </summary>
	private void Start()
	{
	  if (PlayerPrefs.HasKey("TutorialGameTask"))
	  {
		_currentGameTask = (EGameTutorialTask) PlayerPrefs.GetInt("TutorialGameTask");
	  }

	  if (PlayerPrefs.HasKey("TutorialLobbyTask"))
	  {
		_currentLobbyTask = (ELobbyTutorialTask) PlayerPrefs.GetInt("TutorialLobbyTask");
	  }
	}

	/// <summary>
	/// Removes exactly the handlers added in OnAwake, so the static EventManager events no longer
	/// reference this destroyed object.
	/// </summary>
	private void OnDestroy()
	{
	  EventManager.OnPlayerUseAbility -= OnPlayerUseAbility;
	  EventManager.OnLeftTurnCompleted -= OnLeftTurnCompleted;
	  EventManager.OnRightTurnCompleted -= OnRightTurnCompleted;
	  EventManager.OnClickAbilitiesButton -= OnClickAbilitiesButtonComplete;
	  EventManager.OnClickConcreteAbility -= OnClickConcreteAbilityComplete;
	  EventManager.OnClickUpdateButton -= OnClickUpdateButtonComplete;
	  EventManager.OnClickHandAssignButton -= OnClickHandAssignComplete;
	}

	#endregion

	#region Menu tutorial

	/// <summary>
	/// Menu task actions only record which click is awaited; the matching OnClick...Complete
	/// handler finishes the step.
	/// </summary>
	private void ClickAbilitiesButtonTask()
	{
	  Debug.Log("ClickAbilitiesButtonTask");
	  CurrentLobbyTask = ELobbyTutorialTask.ClickAbilitiesButton;
	}

	private void ClickConcreteAbilityTask()
	{
	  Debug.Log("ClickConcreteAbilityTask");
	  CurrentLobbyTask = ELobbyTutorialTask.ClickConcreteAbility;
	}

	private void ClickUpdateButtonTask()
	{
	  Debug.Log("ClickUpdateButtonTask");
	  CurrentLobbyTask = ELobbyTutorialTask.ClickUpdateButton;
	}

	private void ClickHandAssignButtonTask()
	{
	  Debug.Log("ClickHandAssignButtonTask");
	  CurrentLobbyTask = ELobbyTutorialTask.ClickHandAssignButton;
	}

	/// <summary>
	/// Unlike the click steps, this one advances at once: NextTask then either runs the next queued
	/// action or finds the queue empty.
	/// </summary>
	private void LobbyTutorialCompletedTask()
	{
	  CurrentLobbyTask = ELobbyTutorialTask.Completed;
	  NextTask();
	}

	private void OnClickAbilitiesButtonComplete()
	{
	  // The first menu step fetches the cursor lazily from UIMenuController, and the later click
	  // handlers reuse the stored reference. The four clicks report step numbers 1 to 4.
	  if (_currentLobbyTask == ELobbyTutorialTask.ClickAbilitiesButton && GameThreadManager.Instance.CurrentState == "MenuScene")
	  {
		if (_tutorialCursor == null)
		{
		  _tutorialCursor = UIMenuController.Instance._tutorialCursor;
		}

		_tutorialCursor.SetActive(false);

		NetworkClientManager.Instance.ReportLobbyTutorialStep("lobby", 1);

		NextTask();
	  }
	}

	private void OnClickConcreteAbilityComplete()
	{
	  if (_currentLobbyTask == ELobbyTutorialTask.ClickConcreteAbility && GameThreadManager.Instance.CurrentState == "MenuScene")
	  {
		_tutorialCursor.SetActive(false);
		NetworkClientManager.Instance.ReportLobbyTutorialStep("lobby", 2);
		NextTask();
	  }
	}

	private void OnClickUpdateButtonComplete()
	{
	  if (_currentLobbyTask == ELobbyTutorialTask.ClickUpdateButton && GameThreadManager.Instance.CurrentState == "MenuScene")
	  {
		_tutorialCursor.SetActive(false);
		NetworkClientManager.Instance.ReportLobbyTutorialStep("lobby", 3);
		NextTask();
	  }
	}

	private void OnClickHandAssignComplete()
	{
	  if (_currentLobbyTask == ELobbyTutorialTask.ClickHandAssignButton && GameThreadManager.Instance.CurrentState == "MenuScene")
	  {
		_tutorialCursor.SetActive(false);
		NetworkClientManager.Instance.ReportLobbyTutorialStep("lobby", 4);
		NextTask();
	  }
	}
	#endregion

	#region Game tutorial

	/// <summary>
	/// Marker placement depends on ControlsCode. Code 1 puts it 200 pixels in from the left edge at
	/// half screen height, and code 2 lines it up with the left arrow slider. Any other code leaves
	/// its position unchanged.
	/// </summary>
	private void TurnLeftTask()
	{
	  Debug.Log("Turn left task");
	  CurrenGameTask = EGameTutorialTask.TurnLeft;

	  SetTutorialText(RemoteMutableData.localeData.response.locale.turnLeftTutorialTask);
	  GMatch.Instance.levelController.uiGameController.touchMarkerTutorial1.enabled = true;

	  if (LocalData.Instance.ControlsCode == 1)
	  {
		GMatch.Instance.levelController.uiGameController.touchMarkerTutorial1.transform.position = new Vector3(200, Screen.height / 2f);
	  } else if (LocalData.Instance.ControlsCode == 2)
	  {
		GMatch.Instance.levelController.uiGameController.touchMarkerTutorial1.transform.position = GMatch.Instance.levelController.uiGameController.leftArrowSlider.position;
	  }
	}

	private void TurnRightTask()
	{
	  Debug.Log("Turn right task");

	  CurrenGameTask = EGameTutorialTask.TurnRight;

	  // The complement title is shown first. Its callback runs after the one-second swap animation
	  // plus the 0.5 s delay, then swaps in the right-turn text and the marker. For ControlsCode 1
	  // the marker is mirrored to Screen.width - 200.
	  SetTutorialText(RemoteMutableData.localeData.response.locale.tutorialComplementTitle, () =>
		{
		  SetTutorialText(RemoteMutableData.localeData.response.locale.turnRightTutorialTask);

		  GMatch.Instance.levelController.uiGameController.touchMarkerTutorial2.enabled = true;

		  if (LocalData.Instance.ControlsCode == 1)
		  {
			GMatch.Instance.levelController.uiGameController.touchMarkerTutorial2.transform.position = new Vector3(Screen.width - 200, Screen.height / 2f);
		  } else if (LocalData.Instance.ControlsCode == 2)
		  {
			GMatch.Instance.levelController.uiGameController.touchMarkerTutorial2.transform.position = GMatch.Instance.levelController.uiGameController.rightArrowSlider.position;
		  }
		}, .5f);
	}

	private void UseAbilityTask()
	{
	  Debug.Log("Use ability task");
	  CurrenGameTask = EGameTutorialTask.UseAbility;

	  // The ability button position is captured now, before the animation starts. It stays at
	  // Vector3.zero when ControlsCode is neither 1 nor 2.
	  Vector3 abilityPosition = Vector3.zero;

	  if (LocalData.Instance.ControlsCode == 1)
	  {
		abilityPosition = GMatch.Instance.levelController.uiGameController._abilityRightHand.transform.position;
	  } else if (LocalData.Instance.ControlsCode == 2)
	  {
		abilityPosition = GMatch.Instance.levelController.uiGameController._abilitySliderRightHand.transform.position;
	  }

	  SetTutorialText(RemoteMutableData.localeData.response.locale.tutorialComplementTitle, () =>
		{
		  if (LocalData.Instance.ControlsCode == 1)
		  {
			GMatch.Instance.levelController.uiGameController._abilityRightHand.GetComponent<UIAbilityHandItem>().FillForegroundImageInTutor();
		  } else if (LocalData.Instance.ControlsCode == 2)
		  {
			GMatch.Instance.levelController.uiGameController._abilitySliderRightHand.
				GetComponent<UIAbilityHandItem>().FillForegroundImageInTutor();
		  }

		  // Called without onEnd, so this clears the callback slot; OnSetTutorialTextCompleted
		  // also nulls it after this callback returns.
		  SetTutorialText(RemoteMutableData.localeData.response.locale.accelerationTutorialTask);

		  GMatch.Instance.levelController.uiGameController.touchMarkerTutorial2.enabled = true;
		  // The marker takes the captured x and y, with z set to 0.
		  GMatch.Instance.levelController.uiGameController.touchMarkerTutorial2.transform.position = new Vector3(abilityPosition.x, abilityPosition.y);
		}, .5f);
	}

	/// <summary>
	/// The clearing coroutine starts first, so the label is emptied 5 seconds from now, well after
	/// the completed title below has slid in at about 0.5 seconds.
	/// </summary>
	private void GameTutorialCompletedTask()
	{
	  StartCoroutine(HideTutorialText());

	  CurrenGameTask = EGameTutorialTask.Completed;
	  // Setting the menu task to its first step lets the next menu run start the lobby stage,
	  // which needs the game task Completed and the lobby task not Completed.
	  CurrentLobbyTask = ELobbyTutorialTask.ClickAbilitiesButton;

	  SetTutorialText(RemoteMutableData.localeData.response.locale.tutorialCompletedTitle);

	  GMatch.Instance.levelController.uiGameController.nicknameCanvas.enabled = true;

	  NextTask();
	}

	/// <summary>
	/// The three game handlers report step numbers 6, 7 and 8 for left turn, right turn and ability
	/// use. Each one hides its marker before advancing.
	/// </summary>
	private void OnPlayerUseAbility()
	{
	  if (_currentGameTask == EGameTutorialTask.UseAbility && GameThreadManager.Instance.CurrentState == "GameScene")
	  {
		SetTutorialText(string.Empty);

		GMatch.Instance.levelController.uiGameController.touchMarkerTutorial2.enabled = false;

		NetworkClientManager.Instance.ReportLobbyTutorialStep("game", 8);

		NextTask();
	  }
	}

	private void OnLeftTurnCompleted()
	{
	  if (_currentGameTask == EGameTutorialTask.TurnLeft && GameThreadManager.Instance.CurrentState == "GameScene")
	  {
		GMatch.Instance.levelController.uiGameController.touchMarkerTutorial1.enabled = false;

		NetworkClientManager.Instance.ReportLobbyTutorialStep("game", 6);

		NextTask();
	  }
	}

	private void OnRightTurnCompleted()
	{
	  if (_currentGameTask == EGameTutorialTask.TurnRight && GameThreadManager.Instance.CurrentState == "GameScene")
	  {
		GMatch.Instance.levelController.uiGameController.touchMarkerTutorial2.enabled = false;
		NetworkClientManager.Instance.ReportLobbyTutorialStep("game", 7);
		NextTask();
	  }
	}
	#endregion

	/// <summary>
	/// Delays InternalStartExecute by the given number of seconds, using a coroutine on this
	/// object.
	/// </summary>
	private IEnumerator WaitForExecute(float seconds)
	{
	  yield return new WaitForSeconds(seconds);

	  InternalStartExecute();
	}

	/// <summary>
	/// Builds the queue and starts it. The label's resting position is recorded before any text
	/// animation runs. When TutorialAvailable is false, both tasks are saved as Completed so the
	/// early return is taken.
	/// </summary>
	private void InternalStartExecute()
	{
	  _nextTutorialText = string.Empty;

	  PrepareTasksList();

	  if (GameThreadManager.Instance.CurrentState == "GameScene")
	  {
		PreInitAnimation();
	  }

	  if (!TutorialAvailable)
	  {
		  CurrenGameTask = EGameTutorialTask.Completed;
		  CurrentLobbyTask = ELobbyTutorialTask.Completed;
	  }

	  if (_currentGameTask == EGameTutorialTask.Completed && _currentLobbyTask == ELobbyTutorialTask.Completed)
	  {
		Debug.Log("Tutorial already completed");

		return;
	  }

	  remainingTasks.Clear();
	  _tutorialStage = null;

	  // A game stage is only queued in GameScene, and a lobby stage needs the game stage finished
	  // and MenuScene. Otherwise the queue stays empty, _tutorialStage stays null, and NextTask
	  // does nothing.
	  if (_currentGameTask != EGameTutorialTask.Completed && GameThreadManager.Instance.CurrentState == "GameScene")
	  {
		_tutorialStage = "game";

		// A saved task above 0 resumes there; 0 means not started, so the first remote id is used.
		// A saved value n enqueues ids n through 9, each cast back to the enum and looked up in
		// _gameTasks. The lookup throws KeyNotFoundException for any id that is not a key.
		int initialGameTutorialTask = _currentGameTask > 0 ? (int) _currentGameTask : _gameTutorialTasks[0];


		for (int taskId = initialGameTutorialTask; taskId <= _gameTutorialTasks[_gameTutorialTasks.Count - 1]; taskId++)
		{
		  var task = (EGameTutorialTask) taskId;

		  remainingTasks.Enqueue(_gameTasks[task]);
		}
	  } else if (_currentLobbyTask != ELobbyTutorialTask.Completed && _currentGameTask == EGameTutorialTask.Completed && GameThreadManager.Instance.CurrentState == "MenuScene")
	  {
		_tutorialStage = "lobby";

		// Same rule for the menu stage, with 5 as the final id appended by PrepareTasksList.
		int initialLobbyTutorialTask = _currentLobbyTask > 0 ? (int) _currentLobbyTask : _lobbyTutorialTasks[0];

		for (int i = initialLobbyTutorialTask; i <= _lobbyTutorialTasks[_lobbyTutorialTasks.Count - 1]; i++)
		{
		  var task = (ELobbyTutorialTask) i;
		  remainingTasks.Enqueue(_lobbyTasks[task]);
		}
	  }

	  EventManager.Instance.CallOnTutorialStartExecute();

	  NextTask();
	}

	/// <summary>
	/// Stores the label's designed Y as the slide-in target, then parks the label at Y 700 so the
	/// first SetTutorialText slides it in from there.
	/// </summary>
	private void PreInitAnimation()
	{
	  _targetTutorialLabelY = GMatch.Instance.levelController.uiGameController.tutorialLabel.rectTransform.anchoredPosition.y;

	  GMatch.Instance.levelController.uiGameController.tutorialLabel.rectTransform.anchoredPosition = new Vector2(
		  GMatch.Instance.levelController.uiGameController.tutorialLabel.rectTransform.anchoredPosition.x, 700);
	}

	/// <summary>
	/// Swaps the label text with a DOTween sequence: slide to Y 700 in 0.5 s, replace the text,
	/// slide back to _targetTutorialLabelY in 0.5 s, wait for delay, then run onEnd. Only one
	/// pending onEnd is stored, and each call overwrites it. For example, a delay of 0.5 runs onEnd
	/// after 1.5 s.
	/// </summary>
	private void SetTutorialText(string text, Action onEnd = null, float delay = 0)
	{
	  _OnSetTutorialTextEnd = onEnd;

	  _nextTutorialText = text;

	  Sequence swapText = DOTween.Sequence();
	  swapText.OnComplete(OnSetTutorialTextCompleted);
	  swapText.Append(GMatch.Instance.levelController.uiGameController.tutorialLabel.rectTransform
		  .DOAnchorPosY(700, .5f));
	  // The text is replaced at the midpoint, while the label sits at Y 700, using the value held
	  // in _nextTutorialText.
	  swapText.AppendCallback(OnTutorialTextInvisible);
	  swapText.Append(GMatch.Instance.levelController
		  .uiGameController.tutorialLabel.rectTransform.DOAnchorPosY(_targetTutorialLabelY, .5f));
	  swapText.AppendInterval(delay);
	  swapText.Play();
	}

	/// <summary>
	/// The callback is cleared after it is invoked, so it runs once.
	/// </summary>
	private void OnSetTutorialTextCompleted()
	{
	  if (_OnSetTutorialTextEnd != null)
	  {
		_OnSetTutorialTextEnd();
		_OnSetTutorialTextEnd = null;
	  }
	}

	private void OnTutorialTextInvisible()
	{
	  GMatch.Instance.levelController.uiGameController.tutorialLabel.text = _nextTutorialText;
	}

	/// <summary>
	/// Public entry point; delay is the number of seconds before the queue is built.
	/// </summary>
	public void StartExecute(float delay)
	{
	  StartCoroutine(WaitForExecute(delay));
	}

	/// <summary>
	/// Go to next tutor task.
	/// </summary>
	private void NextTask()
	{
	  // Each dequeued action either waits for an event handler to call this again or, for the
	  // Completed tasks, calls it itself. An empty queue with no stage means nothing was started,
	  // and the method returns quietly.
	  if (remainingTasks.Count > 0)
	  {
		Action startTask = remainingTasks.Dequeue();

		startTask();
	  } else
	  {
		if (string.IsNullOrEmpty(_tutorialStage))
		{
		  return;
		}

		Debug.Log("Tutorial completed - " + _tutorialStage);

		if (_tutorialStage == "lobby")
		{
		  IsTutorialCompleteInSession = true;
		}

		// Only the lobby stage marks the session complete, but both stages get the delayed server
		// report.
		StartCoroutine(WaitForShowCompletedState());
	  }
	}

	/// <summary>
	/// _tutorialStage is read after the 3 s wait, so it reports whatever stage is set at that
	/// moment.
	/// </summary>
	private IEnumerator WaitForShowCompletedState()
	{
	  yield return new WaitForSeconds(3);

	  NetworkClientManager.Instance.ReportTutorialComplete(_tutorialStage);
	}

	/// <summary>
	/// True only for a fresh registration with fewer recorded game steps than _gameTasks.Count - 1.
	/// With the four game tasks the limit is 3: two recorded steps return true, three return false.
	/// </summary>
	public bool IsGameTutorialAvailible()
	{
	  if (LocalData.Instance.Tutor.gameTutorialSteps.Length < _gameTasks.Count - 1)
	  {
		if (LocalData.Instance.Tutor.justReg)
		{
		  return true;
		}
	  }

	  return false;
	}

	/// <summary>
	/// Same check for the menu, with a limit of 4 (five lobby tasks minus one). It also requires
	/// the game tutorial to be finished.
	/// </summary>
	public bool IsLobbyTutorialAvailible()
	{
	  if (LocalData.Instance.Tutor.lobbyTutorialSteps.Length < _lobbyTasks.Count - 1)
	  {
		if (LocalData.Instance.Tutor.justReg)
		{
		  if (LocalData.Instance.Tutor.gameTutorialFinished)
		  {
			return true;
		  }
		}
	  }

	  return false;
	}

	/// <summary>
	/// Moves the shared cursor under parentItem, centred on its anchor at z 1600 and rotated around
	/// z. SetParent keeps world transforms by default, so local scale is reset to 1 afterwards.
	/// </summary>
	public void SetTutorialCursor(Transform parentItem, float rotation)
	{
	  if (_tutorialCursor == null)
	  {
		_tutorialCursor = UIMenuController.Instance._tutorialCursor;
	  }

	  RectTransform cursorRect = _tutorialCursor.GetComponent<RectTransform>();
	  _tutorialCursor.transform.SetParent(parentItem.GetComponent<RectTransform>());
	  cursorRect.anchoredPosition3D = new Vector3(0f, 0f, 1600f);
	  cursorRect.rotation = Quaternion.Euler(0, 0, rotation);
	  cursorRect.localScale = new Vector3(1f, 1f, 1f);
	  _tutorialCursor.SetActive(true);
	}

	/// <summary>
	/// The first four remote entries become menu task ids and the rest become game task ids.
	/// Appending 5 and 9 last makes them the upper bounds of the loops in InternalStartExecute.
	/// Each call appends to the existing lists.
	/// </summary>
	private void PrepareTasksList()
	{
	  for (int i = 0; i < RemoteMutableData.tutorialData.response.tutorial.Length; i++)
	  {
		if (i < 4)
		{
		  _lobbyTutorialTasks.Add(RemoteMutableData.tutorialData.response.tutorial[i].id);
		} else
		{
		  _gameTutorialTasks.Add(RemoteMutableData.tutorialData.response.tutorial[i].id);
		}
	  }

	  _lobbyTutorialTasks.Add(5);
	  _gameTutorialTasks.Add(9);
	}

	private IEnumerator HideTutorialText()
	{
	  yield return new WaitForSeconds(5);

	  GMatch.Instance.levelController.uiGameController.tutorialLabel.text = string.Empty;
	}

	/// <summary>
	/// Hides the main menu canvas without deactivating it (alpha 0, no interaction, no raycasts),
	/// then shows the nickname canvas.
	/// </summary>
	public void ShowNicknameCanvas()
	{
	  CanvasGroup canvasGroup = UIMenuController.Instance._mainCanvas.GetComponent<CanvasGroup>();

	  canvasGroup.alpha = 0;
	  canvasGroup.interactable = false;
	  canvasGroup.blocksRaycasts = false;

	  UIMenuController.Instance._nicknameCanvas.SetActive(true);
	}
  }
}
