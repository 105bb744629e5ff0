/*
 * Serializable saved stats for one tower, including the upgrade count PanelUpgrade edits.
 */
using System;

[Serializable]
public class TowerPref
{
    public string name;
    public float attack;
    public float range;
    public float time_attack;
    public float time_impact;
    public float cost;
    public float time_create;
    public int yield;
    public int number_upgrade;
}
