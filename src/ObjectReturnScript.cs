using System.Collections.Generic;
using UnityEngine;
using ZendaRa;
using ZendaRa.StrategyGameKit;

public class ObjectReturnScript : MonoBehaviour {
    // the object need to return
    public List<Character> objectList;
    // the number of object return
    int maxReturnNum;
    public static ObjectReturnScript instance;

    // Use this for initialization
    void Start () {
        instance = this;
        objectList = new List<Character>();
        maxReturnNum = (int)GameData.Instance.gloabalConstantData.monsterReturnNum;
    }

    // Update is called once per frame
    void Update () {	
	}

    #region Unity CallBack

    void OnEnable()
    {
        XJEventManager.Instance.AddListener(XJEventType.MonsterKilled, MonsterKilled);
    }

    void OnDisable()
    {
        XJEventManager.Instance.RemoveListener(XJEventType.MonsterKilled, MonsterKilled);
    }
    #endregion

    #region public Mathed
    /// <summary>
    /// remove the character from list
    /// </summary>
    /// <param name="character">Character.</param>
    public void RemoveCharacter(Character character)
    {
        objectList.Remove(character);
    }

    /// <summary>
    /// clear the cahrcater from list
    /// </summary>
    public void CleanAllObject()
    {
        for (int i = 0; i < objectList.Count; i++)
        {
            if (objectList[i] != null)
            {
                GameObject.Destroy(objectList[i].gameObject);
            }
        }
        objectList.Clear();
    }
    #endregion

    #region Event Callbacks
    /// <summary>
    /// add the killed monster to list, if the list op to the max number, destroy the first character
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="args">Arguments.</param>
    private void MonsterKilled(object sender, System.EventArgs args)
    {
        if (objectList != null)
        {
            objectList.Add((Character)sender);
            if (objectList.Count >= maxReturnNum && objectList[0] != null)
            {
                GameObject.Destroy(objectList[0].gameObject);
                if(maxReturnNum > 0)objectList.RemoveAt(0);
            }

        }
    }
    #endregion

}
