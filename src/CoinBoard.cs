/*
 * Displays the player's coin total and animates changes to it. It subscribes to MainManager's
 * ChangeCoin event at Start; each new value counts the text up or down over countingDuration
 * through an ease, and, when the board is shown or is the gameplay board, a free
 * CoinBoardPlusNumber pops up with the size of the change, green for a gain and red for a loss. A
 * Show or Hide state drives the animator's Show flag.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class CoinBoard : MonoBehaviour
{
    private int _coinValue;
    private int _startCoinValue;
    private float countingTime;

    public float countingDuration = 1.0f;

    public CoinBoardPlusNumber[] CBPN;

    /// <summary>
    /// Each set starts a new count from the previous target, so a change mid-count starts from that
    /// target rather than from the number on screen.
    /// </summary>
    public int MyCoinValue
    {
        get
        {
            return _coinValue;
        }
        set
        {
            _startCoinValue=_coinValue;
            _coinValue = value;
            countingTime = 0;
            isCounting = true;
        }
    }

    void Start()
    {
        MainManager.Instance.ChangeCoin+=Instance_ChangeCoin;
        MyCoinValue = MainManager.Instance.Coin;
    }
    public bool GamePalyBoard;
    private void Instance_ChangeCoin(int value)
    {
        if(value!=MyCoinValue)
        {
            if(CurrentCoinBoardState == CoinBoardState.Show || GamePalyBoard)
            {
                if (value < MyCoinValue)
                {
                    // The sign passed here is dropped by Mathf.Abs in ShowPlusNumber; only the
                    // colour tells gain from loss.
                    ShowPlusNumber(value - MyCoinValue, CoinBoardPlusNumber.ColorBase.Red);
                }
                else
                {
                    ShowPlusNumber(MyCoinValue - value, CoinBoardPlusNumber.ColorBase.Green);
                }
            }
            MyCoinValue=value;
        }
    }

    public void ShowPlusNumber(int number, CoinBoardPlusNumber.ColorBase cb)
    {
        // Uses the first inactive popup; if all are busy the change is not shown. The coin sound
        // plays only for gains while the store scene is loaded.
        for(int i=0;i<CBPN.Length;i++)
        {
            if(CBPN[i].MyGameObject.activeSelf==false)
            {
                CBPN[i].Active(Mathf.Abs(number), cb);
                if(SceneLoader.Instance.AvailbeScene==Scenes.Store)
                {
                    if(cb==CoinBoardPlusNumber.ColorBase.Green)
                    {
                        CoinAudio.Play();
                    }
                }
                break;
            }
        }
    }
    public AudioSource CoinAudio;

    CoinBoardState _currentCoinBoard = CoinBoardState.Hide;
    public CoinBoardState CurrentCoinBoardState
    {
        get
        {
            return _currentCoinBoard;
        }
        set
        {
            _currentCoinBoard = value;
            switch (_currentCoinBoard)
            {
                case CoinBoardState.Hide:
                    {
                        MyAnimator.SetBool("Show", false);

                    }
                    break;
                case CoinBoardState.Show:
                    {
                        // Showing writes the total straight from MainManager, though a running
                        // count writes over it on its next frame.
                        CoinText.text = MathHelper.GetStringWithComma(MainManager.Instance.Coin);
                        MyAnimator.SetBool("Show", true);
                    }
                    break;
                default:
                    break;
            }
        }
    }

    public Text CoinText;
    public Animator MyAnimator;


    public void ShowCoinBoard()
    {
        CurrentCoinBoardState = CoinBoardState.Show;
    }

    public void HideCoinBoard()
    {
        CurrentCoinBoardState = CoinBoardState.Hide;
    }
    public bool IsActive()
    {
        return gameObject.activeSelf;
    }

    bool isCounting;
 
    void Update()
    {
        if (isCounting)
        {
            countingTime += Time.deltaTime;
            // Progress is elapsed over duration, passed through the ease; the count ends once the
            // eased value reaches 1.
            var currentTime = MathHelper.GetEaseFlow(countingTime / countingDuration, NemoEaseMode.CubicInOut);
            if (currentTime >= 1.0f)
            {
                CoinText.text = MathHelper.GetStringWithComma(_coinValue);
                isCounting = false;
            }
            else
            {
                // Counting from 100 to 300 at eased progress 0.25 shows 150.
                CoinText.text = MathHelper.GetStringWithComma(Mathf.RoundToInt(Mathf.Lerp(_startCoinValue, _coinValue, currentTime)));
            }
        }
    }
}
