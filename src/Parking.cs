/*
 * Shows the parking places for a chosen size and hands them out one at a time in a configured
 * order. Awake gathers all places into one flat array and moves this object out from under its
 * parent, which it keeps as the circle to scale. InitParking parses the chosen type's index list,
 * shows only those places and scales the circle and margin; the getters then walk the list through
 * a shared index.
 */
using UnityEngine;

public class Parking : MonoBehaviour {
  public string[] parkingTypeOrder;
  public float[] parkingTypeScale;

  Transform[] placesTrans;
  Transform parkingCircleToScale;
  public Transform parkingMarginToScale;

  public Transform[] currentParkingPlacesTrans;
  bool initialized = false;
  int[] currentParkingOrder; 
  int currentParkingOrderIndex;

  public enum ParkingType { _2=0, _6, _10, _14, _16, _20, _24, _28, _32MAX};
  int[] parkingSize = new int[] {2, 6, 10, 14, 16, 20, 24, 28, 32};
  public int myParkingSize = -1;

  void Awake() {
    if (!initialized) {
      InitObject();
    }

    // Places come from four containers, children 0 and 1 of child 0 and then of child 1, in this
    // order; indices in parkingTypeOrder count through this flat order.
    Transform p2_0 = transform.GetChild(0).GetChild(0);
    Transform p2_1 = transform.GetChild(0).GetChild(1);

    Transform p1_0 = transform.GetChild(1).GetChild(0);
    Transform p1_1 = transform.GetChild(1).GetChild(1);

    placesTrans = new Transform[p2_0.childCount + p2_1.childCount + p1_0.childCount + p1_1.childCount];
    int id = 0;
    for (int i = 0; i < p2_0.childCount; i++) {
      placesTrans[id++] = p2_0.GetChild(i);
    }
    for (int i = 0; i < p2_1.childCount; i++) {
      placesTrans[id++] = p2_1.GetChild(i);
    }
    for (int i = 0; i < p1_0.childCount; i++) {
      placesTrans[id++] = p1_0.GetChild(i);
    }
    for (int i = 0; i < p1_1.childCount; i++) {
      placesTrans[id++] = p1_1.GetChild(i);
    }

    // Reparenting to the grandparent keeps world placement, and it stops later scaling of the
    // circle from scaling this object and its places.
    parkingCircleToScale = transform.parent;
    transform.parent = parkingCircleToScale.parent;
  }

  void InitObject() {
    initialized = true;
  }

  public void InitParking(float fillAmount) {
    // Maps 0 to 1 onto the nine types: fillAmount 0.3 gives 2.4, which rounds to 2, type _10.
    InitParking((ParkingType)Mathf.RoundToInt(fillAmount * 8));
  }

  void InitParking(ParkingType parkingType) {
    if (!initialized) {
      InitObject();
    }

    myParkingSize = parkingSize[(int)parkingType];

    // Each parkingTypeOrder entry is a semicolon-separated list of place indices such as 3;0;5,
    // and int.Parse throws on anything else.
    string[] splittedOrder = parkingTypeOrder[(int)parkingType].Split(';');
    currentParkingOrder = new int[splittedOrder.Length];
    currentParkingPlacesTrans = new Transform[splittedOrder.Length];
    for (int i = 0; i < placesTrans.Length; i++) {
      placesTrans[i].gameObject.SetActive(false);
    }
    for (int i = 0; i < currentParkingOrder.Length; i++) {
      currentParkingOrder[i] = int.Parse(splittedOrder[i]);
      placesTrans[currentParkingOrder[i]].gameObject.SetActive(true);
      currentParkingPlacesTrans[i] = placesTrans[currentParkingOrder[i]];
    }

    currentParkingOrderIndex = 0;


    parkingCircleToScale.localScale = new Vector3(parkingTypeScale[(int)parkingType], 1, parkingTypeScale[(int)parkingType]);
    // Types _20 and _24 use a fixed margin of 0.76; the others get 90% of the circle scale, so a
    // scale of 0.5 gives 0.45.
    if (parkingType == ParkingType._20 || parkingType == ParkingType._24) {
      parkingMarginToScale.localScale = new Vector3(0.76f, 1, 0.76f); 
    } else {
      parkingMarginToScale.localScale = new Vector3(0.9f * parkingTypeScale[(int)parkingType], 1, 0.9f * parkingTypeScale[(int)parkingType]);
    }

  }

  /// <summary>
  /// Get parking place and go to next one.
  /// </summary>
  /// <returns>Transform of the parking place</returns>
  public Transform GetTargetParkingPlaceTransAndSwitchToNext() {
    // The index advances before the check, so a call returns the place it was on and leaves the
    // next one current; past the end it returns null but still advances.
    currentParkingOrderIndex += 1;
    if (currentParkingOrderIndex - 1 < currentParkingOrder.Length) {
      return placesTrans[currentParkingOrder[currentParkingOrderIndex - 1]];
    } else {
      return null;
    }
  }

  public Transform GetTargetParkingPlaceTrans() {
    if (currentParkingOrderIndex < currentParkingOrder.Length) {
      return placesTrans[currentParkingOrder[currentParkingOrderIndex]];
    } else {
      return null;
    }
  }

  public void SwitchToNextParkingPlace() {
    currentParkingOrderIndex += 1;
  }

  public void RollbackParkingPlace(int val) {
    currentParkingOrderIndex -= val;
  }

  public bool LastParkingPlace() {
    // True when the current place is the last one or the list is used up; with 3 places, index 2
    // already counts.
    return (currentParkingOrderIndex + 1) >= (currentParkingOrder.Length);
  }
}
