/*
 * Serializable holder for an RSystemType value and two integers, stars2 and stars3.
 */
using UnityEngine;

[System.Serializable]
public class RankingSystem {
    
    public RSystemType rsystem;
    
    public int stars2;
    
    public int stars3;
}
