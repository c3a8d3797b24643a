/*
 * Serializable per-stage progress record that GameDataManager writes to and reads from disk.
 * SetData overwrites every field at once, and isFirstClear starts as true.
 */
using System;

[Serializable]
public class StageSaveData {
	public bool isFirstClear = true;
	public float achievementRate;
	public int bestScore;
	public bool isLock;
	public int price;

	public int coinBonusRate;
	public string localizeId;

	public void SetData ( float _achievementRate , int _bestScore , bool _isFirstClear , bool _isLock , int _price , int _coinBonusRate , string _localizeId ) {
		this.achievementRate = _achievementRate;
		this.bestScore = _bestScore;
		this.isFirstClear = _isFirstClear;
		this.isLock = _isLock;
		this.price = _price;
		this.coinBonusRate = _coinBonusRate;
		this.localizeId = _localizeId;
	}
}
