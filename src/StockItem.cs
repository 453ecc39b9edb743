/*
 * Drives one stock row: assigning Stock fills in the name, today's price, today's rate and the
 * owned count, and caches the price for StockPanel's total. OprationNumber is the pending trade,
 * positive to buy and negative to sell, changed by 1 or 10 per arrow click and repeated while an
 * arrow is held. The press and release handlers only set flags, which Update turns into timed
 * repeats.
 */
using UnityEngine;
using UnityEngine.UI;

public class StockItem : MonoBehaviour {
    public Text NameL;
    public Text PriceL;
    public Text RateL;
    public Text HaveNumberL;
    public Text OprationNumberL;

    /// <summary>
    /// Cached by UpdateInformation; StockPanel multiplies it by OprationNumber for the running
    /// total.
    /// </summary>
    public float m_ToDayPrice;

    private int m_OprationNumber;
    public int OprationNumber {
        get { return m_OprationNumber; }
        set {
            // The lower bound is minus the owned count, so a sell never exceeds holdings; Stock
            // must be set before this setter runs.
            int maxnumber = Commander.Instance.GetStockNumber(m_Stock.m_ID.ToString());
            m_OprationNumber = Mathf.Clamp(value, -maxnumber, 990000000);
        }
    }

    private Stock m_Stock;
    public Stock Stock {
        get { return m_Stock; }
        set {
            m_Stock = value;
            UpdateInformation();
        }
    }

    private bool m_LeftFlag;
    private bool m_LLeftFlag;
    private bool m_RightFlag;
    private bool m_RRightFlag;
    private float m_TimeCount;
    private float m_TimeCountAll;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Timers run only while some arrow is held and reset to zero once all are released.
        if (m_LeftFlag || m_LLeftFlag || m_RightFlag || m_RRightFlag) {
            m_TimeCount += Time.deltaTime;
            m_TimeCountAll += Time.deltaTime;
        }
        else {
            m_TimeCount = 0;
            m_TimeCountAll = 0;
        }

        // After 0.7 s of holding, one step fires; the timer then drops by 0.1 plus a delay that
        // shrinks with total hold time: about 0.33 s at 0.7 s held, reaching the 0.13 s minimum
        // after 2.7 s. At most one step fires per frame.
        if (m_TimeCount > 0.7)
        {
            if (m_LeftFlag)
            {
                OprationNumber -= 1;
            }
            if (m_LLeftFlag)
            {
                OprationNumber -= 10;
            }
            if (m_RightFlag)
            {
                OprationNumber += 1;
            }
            if (m_RRightFlag)
            {
                OprationNumber += 10;
            }
            m_TimeCount -= 0.1f;
            m_TimeCount -= Mathf.Max( 0.3f - m_TimeCountAll / 3f * 0.3f, 0.03f);
            UpdateOprationNumber();
        }
    }

    public void UpdateInformation() {
        NameL.text = m_Stock.m_Name;
        m_ToDayPrice = m_Stock.CalcPrice(); 
        PriceL.text = "$" + m_ToDayPrice.ToString("F2");
        float rate = m_Stock.GetRateToDay();
        // Zero and negative rates show in red without a sign; a rate of 2.5 shows as +2.50% in
        // green.
        if (rate > 0) {
            RateL.color = new Vector4(0, 1, 0, 1);
            RateL.text = "+" + rate.ToString("F2") + "%";
        } else {
            RateL.color = new Vector4(1, 0, 0, 1);
            RateL.text = rate.ToString("F2") + "%";
        }
        HaveNumberL.text = Commander.Instance.GetStockNumber(m_Stock.m_ID.ToString()).ToString();
        OprationNumberL.text = OprationNumber.ToString();
    }
    private void UpdateOprationNumber() {
        OprationNumberL.text = OprationNumber.ToString();
    }
    public void ClearOprationNumber() {
        OprationNumber = 0;
    }
    public void OnLeftClicked() {
        OprationNumber -= 1;
        UpdateOprationNumber();
    }
    public void OnLLeftClicked()
    {
        OprationNumber -= 10;
        UpdateOprationNumber();
    }
    public void OnRightClicked()
    {
        OprationNumber += 1;
        UpdateOprationNumber();
    }
    public void OnRRightClicked()
    {
        OprationNumber += 10;
        UpdateOprationNumber();
    }

    public void OnRightDown() {
        m_RightFlag = true;
    }
    public void OnRightUp() {
        m_RightFlag = false;
    }
    public void OnRRightDown()
    {
        m_RRightFlag = true;
    }
    public void OnRRightUp()
    {
        m_RRightFlag = false;
    }

    public void OnLeftDown() {
        m_LeftFlag = true;
    }
    public void OnLeftUp() {
        m_LeftFlag = false;
    }
    public void OnLLeftDown()
    {
        m_LLeftFlag = true;
    }
    public void OnLLeftUp()
    {
        m_LLeftFlag = false;
    }
}
