/*
 * Shows one artefact as an icon with a name, sprite, hp and attack values and a dungeon label.
 * Each label is written through a setter that commits its text at once. Setting grabbed switches
 * the icon and border between full opacity and the faded TRANSPARECYVAL alpha. coUpdate and moveTo
 * tween the cached transform vertically by the pointer's drag offset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class iconArtefact : MonoBehaviour 
{
    private const float TRANSPARECYVAL = 0.25f;

	[SerializeField]
	tk2dTextMesh nameText;
	
	[SerializeField]
	tk2dSprite iconSprite;
	
	[SerializeField]
	tk2dTextMesh hpText;
	[SerializeField]
	tk2dTextMesh atText;
	
	[SerializeField]
	tk2dSprite hSpr;
	[SerializeField]
	tk2dSprite aSpr;

    [SerializeField]
    tk2dTextMesh dungeonText;

    [SerializeField]
    tk2dSprite borderSpr;


    [SerializeField]
	tk2dSlicedSprite bgSpr;


	public int id = -1;
	private bool _grabbed = false;
    private string _nameID;
	
	public bool grabbed
	{
		get{return _grabbed;}
		
		set
		{
           
			_grabbed = value;
			
			if(_grabbed)
			{
                makeActive();
			}
			else
			{
                makeInactive();
			}
		}
	}
	
	public Transform selfTransform;
	
	public string nameID
	{
		get { return _nameID; }
		set
		{
            _nameID = value;

			nameText.text = _nameID;
			// maxChars is set to the text length so the whole name is shown; a null name throws
			// NullReferenceException here, after text has been assigned.
			nameText.maxChars = _nameID.Length;
			nameText.Commit();
		}
	}
	
	public string spriteID
	{
		set
		{
            iconSprite.spriteId = iconSprite.GetSpriteIdByName(value);
		}
	}
	
	public int hpVal
	{
		set
		{
			hpText.text = value.ToString();
			hpText.Commit();
		}
	}

	public int atVal
	{
		set
		{
			atText.text = value.ToString();
			atText.Commit();
		}
	}

    public int dungeonNum
    {
        set
        {
            dungeonText.text = "Dungeon: " + value;
            dungeonText.Commit();
        }
    }

	public void Awake()
	{
		// Caches the transform for coUpdate's repeated position reads.
		selfTransform = transform;		
	}
	
	public void Start()
	{
		
	}

    public void makeInactive()
    {
        iconSprite.color = new Color(1f, 1f, 1f, TRANSPARECYVAL);
        borderSpr.color = new Color(1f, 1f, 1f, TRANSPARECYVAL);
    }

    public void makeActive()
    {
        iconSprite.color = new Color(1f, 1f, 1f, 1f);
        borderSpr.color = new Color(1f, 1f, 1f, 1f);
    }

    /// <summary>
    /// While the left button is held and the pointer's world y lies strictly between 1000 and 1960,
    /// the offset is the pointer's y minus its y at press, because originalY stays 0. Example:
    /// press at y 1200 and drag to 1300, and the target becomes the position at press plus 100,
    /// reached by a 0.4 s moveTo. Once a press has happened act stays true, so a new moveTo starts
    /// every frame.
    /// </summary>
    private IEnumerator coUpdate()
    {
        float originalY = 0;
        float originalMouseY = 0;
        float currentValY = 0;

        Vector3 tempTransformPosition = new Vector3(0, 0, 0);
        Vector3 mouseMove = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        bool act = false;
        while (true)
        {
            if (Input.GetMouseButtonDown(0))
            {
                Vector3 temp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                originalMouseY = temp.y;
                tempTransformPosition = selfTransform.position;
            }

            if (Input.GetMouseButton(0))
            {
                act = true;

                mouseMove = Camera.main.ScreenToWorldPoint(Input.mousePosition);

                if (mouseMove.y > 1000 && mouseMove.y < 1960)
                {
                    currentValY = originalY - (originalMouseY - mouseMove.y);
                }
            }

            if (act)
            {
                StartCoroutine(moveTo(selfTransform, new Vector3(tempTransformPosition.x, tempTransformPosition.y + currentValY, tempTransformPosition.z), 0.4f));
            }

            if (Input.GetMouseButtonUp(0))
            {
            }

            yield return 0;
        }
    }

    /// <summary>
    /// Moves linearly from the position at call time to end over timer seconds; Vector3.Lerp clamps
    /// t, so the last frame lands on end even when t passes 1.
    /// </summary>
    public IEnumerator moveTo(Transform obTransform, Vector3 end, float timer)
    {
        Vector3 start = obTransform.position;
        float t = 0.0f;
        while (t < 1)
        {
            t += Time.deltaTime * (1 / timer);
            obTransform.position = Vector3.Lerp(start, end, t);

            yield return 0;
        }
    }
}
