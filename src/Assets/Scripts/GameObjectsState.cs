/*
 * Keeps the set of raised flags as boxed FLAG_STATE_ID values in an ArrayList, which is emptied on
 * Start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameObjectsState : MonoBehaviour
{

    ArrayList statesArrayList = new ArrayList();

    // Use this for initialization
    void Start()
    {
        InitStates();
    }


    public void InitStates()
    {
        statesArrayList.Clear();
    }

    /// <summary>
    /// ALWAYS counts as set without being stored; other flags are found by linear search, which
    /// compares boxed enums by value.
    /// </summary>
    public bool GetState(FLAG_STATE_ID flagStateID)
    {
        if (flagStateID == FLAG_STATE_ID.ALWAYS)
            return true;
        else if (statesArrayList.Contains(flagStateID))
            return true;
        return false;
    }

    /// <summary>
    /// Duplicates and NULL are never stored, so each flag appears at most once.
    /// </summary>
    public void SetState(FLAG_STATE_ID flagStateID)
    {
        if (!statesArrayList.Contains(flagStateID) && flagStateID != FLAG_STATE_ID.NULL)
            statesArrayList.Add(flagStateID);
    }

    public void UnsetState(FLAG_STATE_ID flagStateID)
    {
        if (statesArrayList.Contains(flagStateID))
            statesArrayList.Remove(flagStateID);
    }

    public int GetArrayListSize()
    {
        return statesArrayList.Count;
    }

    /// <summary>
    /// The index must be below GetArrayListSize; the two are used together to list the set flags.
    /// </summary>
    public string GetArrayListsItemToString(int i)
    {
        return ((FLAG_STATE_ID)(statesArrayList[i])).ToString();
    }
}
