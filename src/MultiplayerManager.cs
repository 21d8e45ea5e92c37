/*
 * Keeps a pool of labels, hides them when a level starts loading and calls GenerateRandomLabels
 * when loading is done. Awake reads newline-separated names from a text asset and builds the pool
 * from the first child plus its clones.
 */
using UnityEngine;
using System;

public class MultiplayerManager : MonoBehaviour {
  public int labelsBufferLength = 10;
  public TextAsset namesFile;
  string[] names;

  public Sprite[] flagSprites;
  MultiplayerLabel[] labels;

  /// <summary>
  /// Serializable lets an array of these be edited in the Inspector.
  /// </summary>
  [Serializable]
  public class FixedFlagID {
    public int fromNameID;
    public int toNameID;
    public int flagID;
  }

  public FixedFlagID[] fixedFlagID;

  void Awake() {
    names = namesFile.text.Split('\n');

    LevelManager.Instance.OnLevelLoadStarts += HandleLevelLoadStarts;
    LevelManager.Instance.OnLevelLoadIsDone += HandleLevelLoadIsDone;

    labels = new MultiplayerLabel[labelsBufferLength];

    // Child 0 is the template and also pool entry 0; the other labelsBufferLength-1 entries are
    // its clones, parented under this object.
    GameObject lbl0 = transform.GetChild(0).gameObject;
    for (int i = 0; i < labelsBufferLength; i++) {
      if (i == 0) {
        labels[i] = lbl0.GetComponent<MultiplayerLabel>();
      } else {
        GameObject instLbl = Instantiate(lbl0);
        instLbl.transform.parent = transform;
        labels[i] = instLbl.GetComponent<MultiplayerLabel>();
      }
    }
  }

  private void HandleLevelLoadStarts() {
    for (int i = 0; i < labels.Length; i++) {
      labels[i].Disable();
    }
  }

  private void HandleLevelLoadIsDone() {
    GenerateRandomLabels();
  }

  void GenerateRandomLabels() {
  }
}
