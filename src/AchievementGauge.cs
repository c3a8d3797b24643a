/*
 * Shows a progress gauge by picking one entry from a list of gauge variants according to a rate,
 * where 1 means complete, and hiding every other entry. SetGauge shortens a bar from its right
 * edge and writes the rounded percent. SetGaugeForInGame uses a radial fill, writes the score and
 * moves the percent marker around the gauge centre. Init hides every variant, and Show/Hide toggle
 * the whole component's GameObject.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class AchievementData
{
    public GameObject goAchievement;
    public RectTransform trGauge;
    public Transform trPercent;
    public Text textPercent;
    public Text textScore;
}

public class AchievementGauge : MonoBehaviour 
{
    /// <summary>
    /// Width in offset units that the bar loses at rate 0; at rate 1 it loses none.
    /// </summary>
    private const float RATE_START_VALUE = 150f;
    private const float RATE_END_VALUE = 0f;

    [SerializeField] private List<AchievementData> listAchievementData = new List<AchievementData>();

    public void Init()
    {
        foreach (AchievementData data in listAchievementData)
        {
            data.goAchievement.SetActive(false);
        }
    }

    public void Show()
    {
        this.gameObject.SetActive(true);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    public void SetGauge(float rate)
    {
        // Missing fraction scaled to the bar width: rate 0.8 gives (1 - 0.8) * 150 = 30.
        float rateValue = (1f - rate) * RATE_START_VALUE;
        // Each 50 units of missing width moves to the next variant. 30 gives index 0 and 120 gives
        // 2. A rate above 1 makes the value negative, which clamps to 0.
        int index = Mathf.Clamp((int)Mathf.Floor(rateValue / 50f) , 0 , listAchievementData.Count - 1);
        AchievementData data = listAchievementData[index];

        foreach (AchievementData d in listAchievementData)
        {
            d.goAchievement.SetActive(data == d);
            if (data == d)
            {
                MWLog.Log("rateValue :: " + rateValue);
                Vector2 vector = data.trGauge.offsetMax;
                // Clamped only after the index is chosen, so a rate outside 0..1 still pulls the
                // right edge in by between 0 and 150.
                rateValue = Mathf.Clamp(rateValue , 0f , RATE_START_VALUE);
                vector.x = -rateValue;
                data.trGauge.offsetMax = vector;

                data.textPercent.text = string.Format("{0}{1}" , Mathf.Round(Mathf.Clamp(rate*100 , 0 , 100)) , "%");
            }
        }
    }

    public void SetGaugeForInGame(float rate , int score)
    {
        // Each 0.3 of rate picks the next variant: 0.65 gives floor(2.17) = 2, clamped to the last
        // entry.
        int index = Mathf.Clamp((int)Mathf.Floor(rate / 0.3f) , 0 , listAchievementData.Count - 1);
        AchievementData data = listAchievementData[index];

        foreach (AchievementData d in listAchievementData)
        {
            d.goAchievement.SetActive(data == d);
            if (data == d)
            {
                MWLog.Log("rate :: " + rate);
                data.trGauge.GetComponent<Image>().fillAmount = rate;

                data.textScore.text = string.Format("{0}" , score);

                data.textPercent.text = string.Format("{0}{1}" , Mathf.Round(Mathf.Clamp(rate*100 , 0 , 100)) , "%");

                // The marker's current distance from the gauge centre becomes the radius of its
                // circular path.
                float distance = Vector3.Distance(data.trPercent.transform.position , data.trGauge.transform.position);
                float rotation = Mathf.Clamp(rate*360 , 0 , 360);

                MWLog.Log("distance :: " + distance);

                // The angle is measured clockwise from straight up, with x from sine and y from
                // cosine. Rate 0.25 gives 90°, which puts the marker directly right of the centre.
                Vector3 vector = data.trGauge.transform.position + new Vector3(distance * Mathf.Sin(rotation * Mathf.PI / 180) , distance * Mathf.Cos(rotation * Mathf.PI / 180) , 0);
                data.trPercent.transform.position = vector;
            }
        }
    }
}
