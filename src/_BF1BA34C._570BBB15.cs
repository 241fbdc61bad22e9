/*
 * Completes a telescope puzzle once the player lines the telescope up with a target angle and
 * keeps looking at this object. Update waits until InitializePuzzle has found
 * TelescopeController.Scope, then publishes the angle error to a game-state variable each frame.
 * When the error is within m_errorRange and a ray from the screen centre keeps hitting an object
 * carrying TelescopePuzzle for m_hoverTime seconds, it sends the graph along the output connection
 * whose sequence node name matches m_nodeName. A telescopepuzzleenabled event message can switch
 * the object on or off.
 */
using System;
using System.Collections.Generic;
using _169E4A3E._165972D5F;
using _15C6DD6D9._14FDF87F1;
using UnityEngine;

public class TelescopePuzzle : MonoBehaviour
{
  [SerializeField]
  [Range(0.0f, 180f)]
  private float m_errorRange = 5f;
  [SerializeField]
  [Tooltip("Time the player hovers over the area lined up the image")]
  private float m_hoverTime = 2f;
  [SerializeField]
  private float m_maxRaycastDistance = 25f;
  [Tooltip("The target z rotation of the telescope to complete the puzzle")]
  [SerializeField]
  private float m_targetZRotation = 0.0f;
  [SerializeField]
  private string m_nodeName = "NULL";
  private GameObject m_telescopeGO;
  private Ray m_ray;
  private float m_timer;
  [Tooltip("The gamestate variable to use for the puzzle")]
  [SerializeField]
  private string m_lensAngleVariable = string.Empty;
  private const string TELESCOPE_PUZZLE_ENABLED_MESSAGE_NAME = "telescopepuzzleenabled";
  private bool m_isListening;

  private bool ValidPuzzleObject
  {
    get
    {
      return this.m_telescopeGO != null;
    }
  }

  private void Update()
  {
    if (this.ValidPuzzleObject)
    {
      if (!this.m_telescopeGO.activeInHierarchy)
        return;
      Vector3 localEulerAngles = this.m_telescopeGO.transform.localEulerAngles;
      float num2;
      // Euler z lies in 0..360, so values from 180 up are shifted to negative first; e.g. with
      // target 0, z 350 becomes -10 and the error is 10.
      if (localEulerAngles.z >= 180.0f)
        num2 = Mathf.Abs(Mathf.DeltaAngle(this.m_targetZRotation, localEulerAngles.z - 360f));
      else
        num2 = Mathf.Abs(Mathf.DeltaAngle(this.m_targetZRotation, localEulerAngles.z));
      GameStateModel currentModel = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel();
      if (currentModel != null)
        currentModel.SetValue(this.m_lensAngleVariable, (int) Mathf.Floor(num2), false);
      if (num2 - this.m_errorRange > 0.0f)
        return;
      this.m_ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0.0f));
      RaycastHit[] raycastHitArray = Physics.RaycastAll(this.m_ray, this.m_maxRaycastDistance);
      bool flag = false;
      for (int index = 0; index < raycastHitArray.Length; ++index)
      {
        if (raycastHitArray[index].transform.gameObject.GetComponent<TelescopePuzzle>() != null)
        {
          flag = true;
          break;
        }
      }
      // Looking away resets the timer, so the hover time must be held without a break.
      if (!flag)
      {
        this.m_timer = 0.0f;
      }
      else
      {
        this.m_timer += Time.deltaTime;
        if (this.m_timer < this.m_hoverTime)
          return;
        List<T_7808CA07> outputConnections = T_A6E913D1.Instance.m_graphManager.CurrentGraphNode.outputConnections;
        if (outputConnections == null || outputConnections.Count == 0)
          return;
        T_F45060BF targetNode = null;
        for (int index = 0; index < outputConnections.Count; ++index)
        {
          T_F45060BF sequenceNode = outputConnections[index].to as T_F45060BF;
          if (sequenceNode != null)
          {
            string str = sequenceNode.sequence != null ? sequenceNode.sequence.nodeName : string.Empty;
            // Names compare ignoring case; the first matching connection wins and empty names
            // never match.
            if (!string.IsNullOrEmpty(str) && string.Equals(str, this.m_nodeName, StringComparison.InvariantCultureIgnoreCase))
            {
              targetNode = sequenceNode;
              break;
            }
          }
        }
        if (targetNode == null)
          return;
        // The exit only happens when the current node is a T_BBB6DDD9; its exit object is set to
        // the match before ExitCurrentNode.
        T_BBB6DDD9 currentGraphNode = T_A6E913D1.Instance.m_graphManager.CurrentGraphNode as T_BBB6DDD9;
        if (currentGraphNode == null)
          return;
        currentGraphNode.m_exitGraphObject = targetNode;
        T_A6E913D1.Instance.m_graphManager.ExitCurrentNode();
      }
    }
    else
      this.InitializePuzzle();
  }

  private void TelescopeEnabledCallback(string messageData)
  {
    if (string.IsNullOrEmpty(messageData))
      return;
    char[] chArray = new char[1]{ ' ' };
    string[] strArray = messageData.Split(chArray, StringSplitOptions.RemoveEmptyEntries);
    if (strArray.Length == 0)
      return;
    for (int index = 0; index < strArray.Length; ++index)
    {
      // Each token is checked in order, ignoring case, so in "true false" the last one wins; other
      // tokens are ignored.
      if (strArray[index].ToLowerInvariant() == "true")
        this.gameObject.SetActive(true);
      else if (strArray[index].ToLowerInvariant() == "false")
        this.gameObject.SetActive(false);
    }
  }

  private void InitializePuzzle()
  {
    if (!this.ValidPuzzleObject)
    {
      // m_isListening stops the callback from being registered again while Update keeps calling
      // this until the scope is found.
      if (T_A6E913D1.Instance != null && !this.m_isListening)
      {
        T_A6E913D1.Instance.m_eventManager.RegisterCallback(TELESCOPE_PUZZLE_ENABLED_MESSAGE_NAME, new T_4E03EF4E.EventCallback(this.TelescopeEnabledCallback));
        this.m_isListening = true;
      }
      this.gameObject.SetActive(true);
      this.m_telescopeGO = TelescopeController.Scope;
    }
  }

  private void OnDestroy()
  {
    if (T_A6E913D1.Instance != null)
    {
      // A new delegate for the same method and instance matches the one registered, so this
      // removes it.
      T_A6E913D1.Instance.m_eventManager.RemoveCallback(TELESCOPE_PUZZLE_ENABLED_MESSAGE_NAME, new T_4E03EF4E.EventCallback(this.TelescopeEnabledCallback));
      this.m_isListening = false;
    }
    this.m_telescopeGO = null;
  }
}
