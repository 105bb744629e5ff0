/*
 * Serializable upgrade step: stat changes, price and a description template.
 */
using System;

[Serializable]
public class TowerUpgrade
{
    public float attack;
    public float range;
    public float timeAttack;
    public float timeImpact;
    public float cost;
    public string description;
}
