/*
 * Animates one temporary message text: over its 2-second life it fades out and rises, then
 * deactivates and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class Message : MonoBehaviour
{
    private float m_Life = 2;
    private float m_CurLife;

    public string Text
    {
        set
        {
            this.gameObject.GetComponent<Text>().text = value;
        }
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        m_CurLife += Time.deltaTime;
        if (m_CurLife > m_Life)
        {
            this.gameObject.SetActive(false);
            Destroy(this.gameObject);
            return;
        }
        Text lMessage = this.gameObject.GetComponent<Text>();
        RectTransform lTransform = this.gameObject.GetComponent<RectTransform>();
        float lAlpha = 1 - m_CurLife / m_Life;
        Vector4 lColor = lMessage.color;
        lColor.w = lAlpha * 1;
        lMessage.color = lColor;
        // H is the screen height divided by the canvas scale; y moves from H/4 toward H/2 as alpha
        // falls. For example, H = 800 gives 200 at the start, 300 after 1 s and nearly 400 at the
        // end.
        int lScreentHeight = (int)(Screen.height / UtilsUnity.GetCanvasScale());
        float lOffY = lScreentHeight / 4 + (1 - lAlpha) * (lScreentHeight / 4);
        lTransform.localPosition = new Vector3(0, lOffY);
    }
}
