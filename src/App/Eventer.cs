/*
 * Plays story text and scenario scenes at each stage of play, driven by the GameController and
 * UIManager streams subscribed in Start. At init it chooses a scenario event scene, the
 * stage-start text, or catch-up phase texts. On stage clear it fades, shows the clear text and an
 * optional ending, then copies progress into the scenario flags and saves. On the result screen it
 * plays retry texts. Text always goes through WaitEventText. _PhaseNo holds the furthest phase
 * reached, while ScenarioFlag.PhaseNo marks the last phase whose start text was handled, so the
 * phase loops cover only the phases between the two.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityGame.Ad;
using UnityGame.App.Scenario;
using UnityGame.App.Tutorial;
using static UnityGame.App.View.PhaseGauge;
using UnityGame.Core;
using UnityGame.Utility;
using UniRx;
using UnityEngine.SceneManagement;

namespace UnityGame.App
{
  public class Eventer : MonoBehaviour
  {
    /// <summary>
    /// Lines currently on display. WaitEventText loops until this becomes null again, so whatever
    /// consumes the text must clear it.
    /// </summary>
    public List<string> TextEventData { get; set; }
    bool _IsNext;
    /// <summary>
    /// One-based furthest phase reached. It is seeded from ProgressPhaseNo, only raised by the
    /// gauge stream, and reset after a stage clear.
    /// </summary>
    int _PhaseNo;
    /// <summary>
    /// Latest gauge data with at least two boss phases. It stays null until such data arrives.
    /// </summary>
    Data _PhaseInfo;
    /// <summary>
    /// Member names become text keys through ToString, so renaming one changes the key. For
    /// Phase_N__ names, "_N_" is replaced by the phase number, so Phase_N__Start with 3 gives
    /// "Phase3_Start".
    /// </summary>
    public enum EventType
    {
      Start
    , Clear
    , Boss1_Encounter_Retry
    , Boss1_Encounter_Start
    , Boss1_Kill_Retry
    , Boss1_Kill_Start
    , Boss2_Encounter_Retry
    , Boss2_Encounter_Start
    , Phase_N__Retry
    , Phase_N__Start
    }
    void Start()
    {
      var save = SaveManager.Instance;
      var streamStatus = Singleton<GameController>.Instance.StreamStatus;
      var streamEvent = Singleton<GameController>.Instance.StreamEvent;
      var streamStageClearEvent = UIManager.Instance.StreamEvent.Where( x=> x==UIEvent.Result);
      var streamPhaseGauge = Singleton<GameController>.Instance.StreamPhaseGauge;

      _PhaseNo = save.Game.ProgressPhaseNo;

      // Skipped during the tutorial and deferred one frame. A pending event number with an
      // existing "Scenario" scene plays that scene. Otherwise it falls back to the stage-start
      // text and clears the number. PhaseNo 1 means the start text is still due.
      streamStatus.Where(s=>s==GameStatus.Init).Where(_=> !TutorialManager.IsTutorial).DelayFrame(1).Subscribe(_=>{
        if( save.Game.ScenarioFlag.EventNo > 0 ){
          if( ScenarioEvent.IsExistScenario( save.Game.ScenarioFlag.EventNo, "Scenario" ) ){
            StartCoroutine( EventScenarioEvent() );
          }else{
            StartCoroutine(EventStageStart());
            save.Game.ScenarioFlag.EventNo = 0;
          }
        }else if( save.Game.ScenarioFlag.PhaseNo == 1 ){
          StartCoroutine(EventStageStart());
        }else{
          StartCoroutine(EventStart());
        }
      });

      streamEvent.Where(e=> e==GameEvent.StageClear).Subscribe(_=>{
        StartCoroutine(EventStageClear());
      });

      streamStageClearEvent.Subscribe(_=>{
        StartCoroutine(EventResult());
      });

      // CurrentPhaseIndex is zero-based, so +1 makes it a phase number, and Max stops it going
      // backwards. Index 3 with _PhaseNo 2 gives 4.
      streamPhaseGauge.Where(x=> x.BossPhaseIndex.Count>=2).Subscribe(x=> {
        _PhaseInfo = x;
        _PhaseNo = Mathf.Max(_PhaseNo,x.CurrentPhaseIndex+1);
      });

      // First play loads the tutorial additively. It is unloaded when TutorialFinished arrives.
      if( save.Game.PlayCount == 0 ){
        SceneManager.LoadScene ("Tutorial", LoadSceneMode.Additive);
      }
      streamEvent.Where(x=> x==GameEvent.TutorialFinished).Subscribe(_=>{
        SceneManager.UnloadSceneAsync("Tutorial");
      });
    }
    IEnumerator WaitEventText(Param2<List<string>, string> param)
    {
      var save = SaveManager.Instance;
      // Skips when there are no lines or when id Param1 is already in TextId, so each text id
      // shows once per save.
      if( param.Param0!=null && !save.Game.ScenarioFlag.TextId.Any(x=> x.Equals(param.Param1)) ){
        TextEventData = param.Param0;
        SceneManager.LoadScene("ScenarioText", LoadSceneMode.Additive);
        while (TextEventData!=null)
        {
          yield return null;
        }

        SceneManager.UnloadSceneAsync("ScenarioText");

        // The id is recorded only after the text finishes, so an interrupted display plays again.
        save.Game.ScenarioFlag.TextId.Add(param.Param1);
      }
    }
    IEnumerator EventStageStart()
    {
      var save = SaveManager.Instance;
      var round = save.Game.ScenarioFlag.Round;
      var stageNo = save.Game.ScenarioFlag.StageNo;
      var param = TextData.GetScenario(stageNo, round, EventType.Start.ToString()); 
      yield return WaitEventText(param);
      Singleton<GameController>.Instance.SendEvent(GameEvent.WaitTap);
      // Marks the start text as done, so EventStart's loops begin at phase 3.
      save.Game.ScenarioFlag.PhaseNo = 2;
    }
    IEnumerator EventScenarioEvent()
    {
      var save = SaveManager.Instance;
      // The mask is kept for restoring. Zero hides the main camera while the event scene shows.
      var cullingMask = Camera.main.cullingMask;
      // Scenario Event
      ScenarioEvent.EventNo = save.Game.ScenarioFlag.EventNo;
      ScenarioEvent.EventPrefix = "Scenario";
      SceneManager.LoadScene("ScenarioEvent", LoadSceneMode.Additive);
      Camera.main.cullingMask = 0;
      // Resumes on the first ScenarioFinished event only.
      yield return Singleton<GameController>.Instance.StreamEvent.Where(e=> e==GameEvent.ScenarioFinished).First().ToYieldInstruction();

      // 後始末
      try{
        // The try lets the camera and flag cleanup run even if unloading throws.
        SceneManager.UnloadSceneAsync("ScenarioEvent");
      }catch{}
      Camera.main.cullingMask = cullingMask;
      Singleton<FadeManager>.Instance.BlackIn(1f);
      save.Game.ScenarioFlag.EventNo = 0;

      // After the event, the flow continues as a normal stage start.
      StartCoroutine(EventStageStart());
    }
    IEnumerator EventStageClear()
    {
      var save = SaveManager.Instance;
      var round = save.Game.ScenarioFlag.Round;
      var stageNo = save.Game.ScenarioFlag.StageNo;
      // Round and stage are read before the end of this method overwrites them, so the clear text
      // matches the stage just cleared.
      var param = TextData.GetScenario(stageNo, round, EventType.Clear.ToString()); 
      Singleton<FadeManager>.Instance.WhiteOut(1f);
      yield return new WaitForSeconds(1f);

      Singleton<GameController>.Instance.SendStatus(GameStatus.GameOver);
      AdBanner.Show();
      AdRectangle.Hide();
      yield return new WaitForSeconds(0.5f);

      Singleton<FadeManager>.Instance.WhiteIn(1f);
      yield return new WaitForSeconds(1f);

      yield return WaitEventText(param);

      // The ending only plays when an "Ending" scene exists for this stage number.
      if( ScenarioEvent.IsExistScenario( stageNo, "Ending")){
        yield return EventEnding();
      }

      Singleton<GameController>.Instance.SendEvent(GameEvent.StageClearEventFinished);
      AdBanner.Hide();
      AdRectangle.Show();

      // セーブデータに保存しておく
      save.Game.ScenarioFlag.Round = save.Game.ProgressRound+1;
      save.Game.ScenarioFlag.StageNo = save.Game.ProgressStageNo;
      save.Game.ScenarioFlag.PhaseNo = save.Game.ProgressPhaseNo;
      save.Save();
      _PhaseNo = save.Game.ProgressPhaseNo;
    }
    IEnumerator EventEnding()
    {
      var save = SaveManager.Instance;
      Singleton<FadeManager>.Instance.BlackOut(1f);
      yield return new WaitForSeconds(1f);

      var cullingMask = Camera.main.cullingMask;
      // Scenario Event
      ScenarioEvent.EventNo = save.Game.ScenarioFlag.StageNo;
      ScenarioEvent.EventPrefix = "Ending";
      SceneManager.LoadScene("ScenarioEvent", LoadSceneMode.Additive);
      Camera.main.cullingMask = 0;
      // Fades back in over the event scene while the main camera stays hidden.
      Singleton<FadeManager>.Instance.BlackIn(0.5f);
      yield return Singleton<GameController>.Instance.StreamEvent.Where(e=> e==GameEvent.ScenarioFinished).First().ToYieldInstruction();

      // 後始末
      try{
        SceneManager.UnloadSceneAsync("ScenarioEvent");
      }catch{}
      Camera.main.cullingMask = cullingMask;
      Singleton<FadeManager>.Instance.BlackIn(1f);
    }
    IEnumerator EventStart()
    {
      var game = SaveManager.Instance.Game;
      var round = game.ScenarioFlag.Round;
      var stageNo = game.ScenarioFlag.StageNo;
      var phaseNo = game.ScenarioFlag.PhaseNo;
      var nextPhaseNo=_PhaseNo;

      // The flag is raised before the loop, but the loop uses the captured phaseNo. With PhaseNo 2
      // and _PhaseNo 4, "Phase3_Start" and "Phase4_Start" play and the flag becomes 4.
      game.ScenarioFlag.PhaseNo = Mathf.Max(game.ScenarioFlag.PhaseNo,_PhaseNo);

      for( var Index = phaseNo+1; Index <= nextPhaseNo; Index++ ){
        var key = EventType.Phase_N__Start.ToString().Replace("_N_", string.Format("{0}",Index));
        var param = TextData.GetScenario(stageNo, round, key );
        yield return WaitEventText(param);
      }
      // BossPhaseIndex is zero-based, so adding 1 makes it comparable with phase numbers. The kill
      // text is tied to the phase after the encounter phase (BossNo1st+1). Without the phase info
      // of a stage with two boss phases, no boss text plays.
      var BossNo1st = _PhaseInfo?.BossPhaseIndex[0]+1;
      // Boss texts use the same half-open range (phaseNo, nextPhaseNo]. With BossPhaseIndex[0] =
      // 2, BossNo1st is 3. From phase 2 to 4, both the encounter text (3) and the kill text (4)
      // play.
      if( _PhaseInfo?.BossPhaseIndex.Count>=1 && phaseNo < BossNo1st && BossNo1st<=nextPhaseNo ){
        var param = TextData.GetScenario(stageNo, round, EventType.Boss1_Encounter_Start.ToString() );
        yield return WaitEventText(param);
      }
      if( _PhaseInfo?.BossPhaseIndex.Count>=1 && phaseNo < BossNo1st+1 && BossNo1st+1<=nextPhaseNo ){
        var param = TextData.GetScenario(stageNo, round, EventType.Boss1_Kill_Start.ToString() );
        yield return WaitEventText(param);
      }
      // The second boss uses BossPhaseIndex[1] under the same range test.
      var BossNo2nd = _PhaseInfo?.BossPhaseIndex[1]+1;
      if( _PhaseInfo?.BossPhaseIndex.Count>=2 && phaseNo < BossNo2nd && BossNo2nd<=nextPhaseNo ){
        var param = TextData.GetScenario(stageNo, round, EventType.Boss2_Encounter_Start.ToString());
        yield return WaitEventText(param);
      }
      Singleton<GameController>.Instance.SendEvent(GameEvent.WaitTap); 
    }
    IEnumerator EventResult()
    {
      var game = SaveManager.Instance.Game;
      var round = game.ScenarioFlag.Round;
      var stageNo = SaveManager.Instance.Game.ScenarioFlag.StageNo;
      var phaseNo = game.ScenarioFlag.PhaseNo;
      // Mirrors EventStart with the Retry keys, but never raises ScenarioFlag.PhaseNo, so the same
      // range applies on every result.
      var nextPhaseNo=_PhaseNo;

      for( var Index = phaseNo+1; Index <= nextPhaseNo; Index++ ){
        var key = EventType.Phase_N__Retry.ToString().Replace("_N_",string.Format("{0}",Index));
        var param = TextData.GetScenario(stageNo, round, key );
        yield return WaitEventText(param);
      }
      var BossNo1st = _PhaseInfo?.BossPhaseIndex[0]+1;
      if( _PhaseInfo?.BossPhaseIndex.Count>=1 && phaseNo < BossNo1st && BossNo1st<=nextPhaseNo ){
        var param = TextData.GetScenario(stageNo, round, EventType.Boss1_Encounter_Retry.ToString() );
        yield return WaitEventText(param);
      }
      if( _PhaseInfo?.BossPhaseIndex.Count>=1 && phaseNo < BossNo1st+1 && BossNo1st+1<=nextPhaseNo ){
        var param = TextData.GetScenario(stageNo, round, EventType.Boss1_Kill_Retry.ToString() );
        yield return WaitEventText(param);
      }
      var BossNo2nd = _PhaseInfo?.BossPhaseIndex[1]+1;
      if( _PhaseInfo?.BossPhaseIndex.Count>=2 && phaseNo < BossNo2nd && BossNo2nd<=nextPhaseNo ){
        var param = TextData.GetScenario(stageNo, round, EventType.Boss2_Encounter_Retry.ToString());
        yield return WaitEventText(param);
      }

      // Tells UIManager that the result texts are finished.
      UIManager.Instance.SendEvent(UIEvent.ResultEventEnd);
    }
  }
}
