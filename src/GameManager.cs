/*
 * Coordinates one game round by passing each phase change to the scene's components. Start finds
 * one instance of each component, so the phase methods must not run before Start.
 * StartBettingPhase, StartMultiplier and StopMultiplier are the public entry points, and each
 * notifies its own set of components, such as the countdown, bet button, payout display, path, jet
 * and animators.
 */
using Newtonsoft.Json;
using UnityEngine;
using Proyecto26;
using UnityEngine.UI;
using SocketIO;

public class GameManager : MonoBehaviour{

  PayRecord payRec;
  Leaderboard liveTable;
  CurrentPay cPay;
  PathTest pTest;
  CashOut cOut;
  CountDown cDown;
  JetSpwaner jSpwan;
  Path path;
  StarterJet sJet;
  TimeAnimatorController tac;
  PayScaleAnimatorController psac;
  private float multiplierOn;
  private float start_time = 7.5f;
  private int decimalPlaces = 2;
  public bool isBettingPhase = true;
  private float break_phase;
  public bool isMultiplierPhase;
  public bool isBreakPhase;
  // Start is called before the first frame update

  void Start(){
    payRec = FindObjectOfType<PayRecord>();
    liveTable = FindObjectOfType<Leaderboard>();
    cPay = FindObjectOfType<CurrentPay>();
    pTest = FindObjectOfType<PathTest>();
    path = FindObjectOfType<Path>();
    cOut = FindObjectOfType<CashOut>();
    cDown = FindObjectOfType<CountDown>();
    jSpwan = FindObjectOfType<JetSpwaner>();
    sJet = FindObjectOfType<StarterJet>();
    tac = FindObjectOfType<TimeAnimatorController>();
    psac = FindObjectOfType<PayScaleAnimatorController>();
  }

  public void StartBettingPhase(){
    cDown.ShowTimer();
    cOut.StartRound();
    cPay.StartingBettingPhase();
    sJet.start_betting_phase();
    liveTable.StartingBettingPhase();
    Debug.Log("Start_Betting_Phase executed properly");
  }

  public void StartMultiplier(float live_amount){
    // live_amount goes both to CurrentPay, which divides it by 1000 for the displayed start value,
    // and to Path.
    cPay.ResetValues(live_amount);
    cOut.StartMultiplier();
    path.StartMul(live_amount);
    tac.ActivateAnimator();
    psac.ActivateAnimator();
    sJet.betting_phase_changed();
    Debug.Log("Start_Multiplier_Count executed properly");
  }

  public void StopMultiplier(){
    // Besides resetting the bet button state, CashOut.StopMultiplier destroys a coin if one is
    // present.
    cOut.StopMultiplier();
    tac.DeactivateAnimator();
    psac.DeactivateAnimator();
    cPay.StopPayout();
    path.StopMul();
    Debug.Log("Stop_Multiplier_Count executed properly");
  }

  bool one = true;

  private string serializedArray1;
  private string serializedArray2;

  void Update()
  {
  }

}
