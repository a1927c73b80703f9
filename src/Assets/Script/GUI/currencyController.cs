/*
 * Shows one currency amount with an icon in a panel that is parented to the main camera, slides it
 * in and out horizontally by 400 units, and animates changes to the number. INI sets the start
 * value, the target amount and the icon, and it reads curText and curSprite, so they must come
 * from the inspector or from Start's child lookup first. coShow runs the whole cycle: it slides
 * in, counts from currentValue to amount, holds, pulses the text, slides out, drops the front
 * entry of guiController's curInformerStack and destroys the panel. coShowFixed and coHide are an
 * open and close pair, and calculate and coShowAmount update the text while it stays on screen.
 */
using UnityEngine;
using System.Collections;

public class currencyController : MonoBehaviour {

    [SerializeField]
    tk2dTextMesh curText;
    [SerializeField]
    tk2dSprite curSprite;

    [SerializeField]
    ACTION action; public enum ACTION { none = 0, showAndHide, show, hide }

    public CURTYPE curTYPE;
    public enum CURTYPE
    {
        none = 0, coins, blueCrystalls, redCrystalls, yellowCrystalls, food, hearts, swords
    }
   
    Transform selfTransform;
    int currentValue;
    public int amount;
    public float timer;

    void Awake()
    {
        selfTransform = transform;
        // Reparenting to the camera makes the panel follow the camera, so the ±400 slides are
        // always measured from where the camera currently is.
        selfTransform.parent = Camera.main.transform;
    }

    void Start()
    {
        // Fallback lookups by child path, used only when the inspector reference is empty.
        if (curText == null)
            curText = transform.Find("bar/amountText").GetComponent<tk2dTextMesh>();
        if (curSprite == null)
            curSprite = transform.Find("bar/spriteInfo").GetComponent<tk2dSprite>();
        
    }

    public void INI(int currentValue, int amount, string curType)
    {
        this.currentValue = currentValue;
        // Enum.Parse matches the enum member names and is case-sensitive, so "coins" gives
        // CURTYPE.coins; any other spelling throws.
        curTYPE = (CURTYPE)System.Enum.Parse(typeof(CURTYPE), curType);
        this.amount = amount;
        curText.text = ""+this.currentValue;
        curText.Commit();
        // All icons come from collection sprDatas[5] by sprite index. food and none have no case,
        // so they keep whatever sprite the prefab already shows.
        switch(curTYPE)
        {
        case CURTYPE.coins:
            curSprite.SwitchCollectionAndSprite(dungeonManager.use.sprDatas[5], 13);
            break;
        case CURTYPE.redCrystalls:
            curSprite.SwitchCollectionAndSprite(dungeonManager.use.sprDatas[5], 2);
            break;
        case CURTYPE.blueCrystalls:
            curSprite.SwitchCollectionAndSprite(dungeonManager.use.sprDatas[5], 0);
            break;
        case CURTYPE.yellowCrystalls:
            curSprite.SwitchCollectionAndSprite(dungeonManager.use.sprDatas[5], 1);
            break;
        case CURTYPE.hearts:
            curSprite.SwitchCollectionAndSprite(dungeonManager.use.sprDatas[5], 15);
            break;
        case CURTYPE.swords:
            curSprite.SwitchCollectionAndSprite(dungeonManager.use.sprDatas[5], 14);
            break;
        }
    }

    /// <summary>
    /// Shows currentValue as it stands, with no count animation, and slides right by 400 over 0.2s;
    /// the panel then stays until coHide.
    /// </summary>
    public IEnumerator coShowFixed()
    {
        curText.text = currentValue.ToString();
        curText.Commit();

        yield return StartCoroutine(tween.use.Slide(selfTransform, selfTransform.position.x + 400, 0.2f, tween.SIDE.HOR));
        
    }

    public IEnumerator coHide()
    {

        // Slides back left by 400, faster than it came in (0.1s), then destroys the panel; this
        // undoes the offset from coShowFixed.
        yield return StartCoroutine(tween.use.Slide(selfTransform, selfTransform.position.x - 400, 0.1f, tween.SIDE.HOR));
        Destroy(gameObject); 
    }

    public IEnumerator calculate(int val)
    {
        // The value shown is currentValue minus val, and currentValue itself is not changed, so
        // repeated calls all subtract from the same base: with 500, calculate(150) shows 350 and
        // calculate(200) shows 300.
        amount = currentValue - val;
        curText.text = amount.ToString();
        curText.Commit();
        yield return StartCoroutine(tween.use.tk2dScaleText(curText, 1.25f, 0.1f));
        yield return StartCoroutine(tween.use.tk2dScaleText(curText, 1f, 0.1f));

    }

    /// <summary>
    /// The parameter hides the field of the same name, so only amount and the text change and the
    /// field currentValue stays as it was.
    /// </summary>
    public IEnumerator coShowAmount(int currentValue)
    {
        amount = currentValue;
        curText.text = amount.ToString();
        curText.Commit();
        yield return StartCoroutine(tween.use.tk2dScaleText(curText, 1.25f, 0.1f));
        yield return StartCoroutine(tween.use.tk2dScaleText(curText, 1f, 0.1f));
    }

    public IEnumerator coShow()
    {
        yield return StartCoroutine(tween.use.Slide(selfTransform, selfTransform.position.x + 400, 0.2f, tween.SIDE.HOR));

        // This local timer hides the public field timer, which the loop leaves untouched. t is the
        // Lerp fraction and _a is the number currently displayed.
        float t = 0;
        float timer = 0;
        int _a = 0;
        while (timer < 0.5f)
        {
            if (curText != null)
            {
                // Counting phase: t grows by deltaTime, so a count takes about one second. From
                // 100 to 250 at t = 0.5, Lerp gives 175, and CeilToInt keeps that as 175. Lerp
                // clamps t at 1, so _a ends exactly on amount whether it counts up or down.
                if (_a != amount)
                {
                    t += Time.deltaTime * 1f;
                    _a = Mathf.CeilToInt(Mathf.Lerp(currentValue, amount, t));
                    curText.text = "" + _a;
                    curText.Commit();
                }                                
                else if (_a == amount)
                {
                    timer += Time.deltaTime * 1f;
                    t = 0;
                    currentValue = _a;
                }
            }
            yield return 0;
        }
        

        yield return StartCoroutine(tween.use.tk2dScaleText(curText, 1.25f, 0.1f));
        yield return StartCoroutine(tween.use.tk2dScaleText(curText, 1f, 0.1f));
        yield return StartCoroutine(tween.use.Slide(selfTransform, selfTransform.position.x - 400, 0.1f, tween.SIDE.HOR));
        // Removes the front entry of the shared informer list, checked against an empty list,
        // before the panel is destroyed.
        if (guiController.use.curInformerStack.Count != 0) 
            guiController.use.curInformerStack.RemoveAt(0);
        
        Destroy(gameObject);  
        
    }

}
