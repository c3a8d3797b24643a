/*
 * Inspector-edited stage settings: type, price, coin bonus rate and localize id.
 */
using System;

[System.Serializable]
public class StageInfoData {
	public StageType type;
	public int price;

	public int infiniyCoinBonusRate;

	public string localizeId = string.Empty;
}
