/*
 * Exposes fixed settings as static read-only properties, each returning a constant.
 */
using UnityEngine;
using System;

public class ParametersFromConfig {
  public static int END_GAME_AD_INTERVAL {
    get { return 3; }
  }
  public static int END_GAME_AD_FREE_GAMES {
    get { return 0; }   
  }
  public static string NOTIFICATION_MESSAGE {
    get { return String.Empty; } 
  }
}
