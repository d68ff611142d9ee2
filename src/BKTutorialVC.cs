/*
 * Tutorial overlay that types a message one character at a time and can show a pulsing arrow
 * pointing at a screen position. SetText is the entry point: it stores whether the arrow shows,
 * starts the typing through ShowText, copies the local-coordinate flag from the BKTutorial
 * singleton, and then places the arrow. ShowChar reschedules itself every 0.02 seconds until the
 * whole text is shown, then sets InPause. LeavePause acts only once InPause is set: it clears the
 * scene controller's reference and closes the view.
 */
using coa4u;
using UnityEngine;
using UnityEngine.UI;


public class BKTutorialVC : BFUIViewController
{
    [SerializeField]
    BKSprite Arrow;

    [SerializeField]
    Text TextLabel;

    [SerializeField]
    BKSprite TextContainer;

    string Text;

    bool InPause = false;

    bool ShowsArrow = false;

    public bool ArrowInLocal = false;

    override protected void Start()
    {
        base.Start();

        // Endless pulse that scales the arrow up to 1.4 and back to 1.0, half a second each way.
        Arrow.AttachAction(new ActionRepeat(new ActionSequence(new ActionScaleTo(1.4f, 0.5f), 
                                                      new ActionScaleTo(1.0f, 0.5f))));
    }

    // PUBLIC METHODS

    public void SetArrowPosition(Vector2 arrowPos)
    {
        if(!this.ShowsArrow)
        {
            return;
        }

        if(this.ArrowInLocal)
        {
            // With ArrowInLocal set, the position is first converted from this transform's local
            // space to world space, before the screen-half tests.
            arrowPos = this.transform.TransformPoint(arrowPos);
        }

        Vector2 size = this.GetComponent<RectTransform>().sizeDelta;

        // Scale relative to a 480x320 reference layout; for example, a 960x640 size gives (2, 2),
        // so the 40-unit offsets below become 80.
        Vector2 scale = new Vector2(size.x / 480, size.y / 320);

        bool isUp = false;
        bool isRight = false;

        float rotation = 0;

        // The arrow is pulled 40 scaled units toward the screen centre on each axis, and the half
        // it was in picks the quadrant.
        if(arrowPos.x > Screen.width/2)
        {
            isRight = true;

            // MOVE FOR ARWORD DIRECTION
            arrowPos = new Vector2(arrowPos.x - (40 * scale.x), arrowPos.y);
        }
        else
        {
            // MOVE FOR ARWORD DIRECTION
            arrowPos = new Vector2(arrowPos.x + (40 * scale.x), arrowPos.y);
        }

        if(arrowPos.y > Screen.height/2)
        {
            isUp = true;

            // MOVE FOR ARWORD DIRECTION
            arrowPos = new Vector2(arrowPos.x, arrowPos.y - (40 * scale.y));

        }
        else
        {
            // MOVE FOR ARWORD DIRECTION
            arrowPos = new Vector2(arrowPos.x, arrowPos.y + (40 * scale.y));
        }

        // The quadrant sets a diagonal rotation and moves the text box toward the screen centre.
        // For example, a top-right target gives 135 degrees and puts the text at (-75, -100)
        // scaled, which is left of and below the arrow.
        if(isUp)
        {
            if(isRight)
            {
                rotation = 135.0f;

                this.TextContainer.RectTransform.localPosition = new Vector2(-75 * scale.x, -100 * scale.y);
            }
            else
            {
                rotation = -135.0f;

                this.TextContainer.RectTransform.localPosition = new Vector2(75 * scale.x, -100 * scale.y);
            }
        }
        else
        {
            if(isRight)
            {
                rotation = 45.0f;

                this.TextContainer.RectTransform.localPosition = new Vector2(-75 * scale.x, +52 * scale.y);
            }
            else
            {
                rotation = -45.0f;

                this.TextContainer.RectTransform.localPosition = new Vector2(75 * scale.x, +52 * scale.y);
            }
        }

        this.Arrow.RectTransform.localRotation = Quaternion.Euler(new Vector3(0, 0, rotation));

        this.Arrow.RectTransform.position = arrowPos;
    }

    public void SetText(string text, bool showsArrow, Vector2 arrowPos)
    {
        // Consideramos la flecha, para que apunte en la dirección correcta

        ShowsArrow = showsArrow;

        ShowText(text);

        // Must be read before SetArrowPosition, which uses it.
        this.ArrowInLocal = BFSingleton<BKTutorial>.Instance.ArrowInLocal;

        SetArrowPosition(arrowPos);

        // SetArrowPosition returns early when the arrow is hidden, so a hidden arrow keeps its
        // previous position.
        Arrow.gameObject.SetActive(showsArrow);
    }

    public void LeavePause()
    {
        // Calls made while the text is still typing are ignored.
        if(InPause)
        {
            BFSingleton<BKScenesController>.Instance.TutorialVC = null;

            this.Close();
        }
    }

    // PRIVATE METHODS

    void ShowText(string text)
    {
        TextLabel.text = string.Empty;
        Text = text;


        // Invoke takes the method name as a string, so renaming ShowChar would stop the typing
        // without any compile error.
        Invoke("ShowChar", 0.02f);
    }

    void ShowChar()
    {
        // The next prefix length comes from the label's current text, so changing TextLabel.text
        // elsewhere during typing changes where it resumes.
        int count = TextLabel.text.Length + 1;

        if(count <= Text.Length)
        {
            TextLabel.text = Text.Substring(0, count);

            Invoke("ShowChar", 0.02f);
        }
        else
        {
            // An empty text reaches this branch on the first tick.
            InPause = true;
        }
    }
}
