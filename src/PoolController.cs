/*
 * Pools candy and score objects the same way the effect pools work. Awake pre-creates the counts
 * set in the inspector as inactive children of this controller. Retrieve takes from the front of a
 * list, or instantiates a new object when the list is empty. returnToPool appends, reparents and
 * deactivates. Candies also lose their blocker on return, and the candy prefab depends on the game
 * mode that is current when each candy is built.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoolController : MonoBehaviour
{
    static PoolController mInstance;

    public static PoolController Instance
    {
        get { return mInstance; }
    }

    public int NumOfCandyPreCreate;
    public int NumOfScorePreCreate;

    private List<CandyBehaviour> candyList;
    private List<ScoreBehaviour> scoreList;

    void Awake()
    {
        // Set before the pools are filled; OnDestroy clears it.
        mInstance = this;

        //candy's pool
        candyList = new List<CandyBehaviour>();

        for (int i = 0; i < NumOfCandyPreCreate; i++)
        {
            CandyBehaviour candy = createCandy();
            candy.transform.SetParent(this.transform);
            candyList.Add(candy);
        }

        //score's pool
        scoreList = new List<ScoreBehaviour>();

        for (int i = 0; i < NumOfScorePreCreate; i++)
        {
            ScoreBehaviour score = createScore();
            score.transform.SetParent(this.transform);
            scoreList.Add(score);
        }
    }

    public void OnDestroy()
    {
        mInstance = null;
    }

    public void createPool()
    {
    }

    //region #candy
    public CandyBehaviour retrieveCandyFromPool()
    {
        CandyBehaviour candy;

        if (candyList.Count > 0)
        {
            candy = candyList[0];
            candyList.RemoveAt(0);
        }
        else
        {
            //extend number
            candy = createCandy();
            candy.transform.SetParent(this.transform);
        }

        return candy;
    }

    public void returnToPool(CandyBehaviour candy)
    {
        //remove blocker from candy
        if (candy.mBlocker != null)
        {
            // The blocker is destroyed rather than pooled, and the reference is cleared so a
            // reused candy starts without one.
            GameObject.Destroy(candy.mBlocker.gameObject);
            candy.mBlocker = null;
        }
        
        candyList.Add(candy);
        candy.transform.SetParent(this.transform);
        candy.gameObject.SetActive(false);
    }

    CandyBehaviour createCandy()
    {
        GameObject candy_Prefabs;
        // The mode is checked only when a candy is built, so candies already in the pool keep the
        // prefab of the mode that was current then. GameModel.Instance must exist before this
        // Awake runs whenever NumOfCandyPreCreate is above zero.
        if (GameModel.Instance.currentMode == GameConsts.DEFAULT_MODE_BAKING_TYPE_ID)
        {
            candy_Prefabs = (GameObject)GameObject.Instantiate(Resources.Load("prefabs/puzzle/bakingCandy"));
        }
        else
        {
            candy_Prefabs = (GameObject)GameObject.Instantiate(Resources.Load("prefabs/puzzle/candy"));
        }

        candy_Prefabs.SetActive(false);
        return candy_Prefabs.GetComponent<CandyBehaviour>();
    }
    //endregion

    //region #score
    public ScoreBehaviour retrieveScoreFromPool()
    {
        ScoreBehaviour score;

        if (scoreList.Count > 0)
        {
            score = scoreList[0];
            scoreList.RemoveAt(0);
        }
        else
        {
            //extend number
            score = createScore();
            score.transform.SetParent(this.transform);
        }

        return score;
    }

    /// <summary>
    /// Overload for score objects; unlike candies, nothing is stripped before pooling.
    /// </summary>
    public void returnToPool(ScoreBehaviour score)
    {
        scoreList.Add(score);
        score.transform.SetParent(this.transform);
        score.gameObject.SetActive(false);
    }

    ScoreBehaviour createScore()
    {
        GameObject score_Prefabs = (GameObject)GameObject.Instantiate(Resources.Load("prefabs/puzzle/score"));
        score_Prefabs.SetActive(false);
        return score_Prefabs.GetComponent<ScoreBehaviour>();
    }
    //endregion
}
