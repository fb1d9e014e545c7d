using UnityEngine;

// The three hearts of the gacha's heart (Gacha_Heart prefab): each tap lights one more heart; when the result is
// known, the hearts take the colour of the best grade drawn.
public class TestSlots : MonoBehaviour
{
	public const int HEART_COUNT = 3;

	// The hearts lit so far.
	public int count;
	// The grade the hearts show, 0 before it is known.
	public int confirmedGrade;
	public Color heartColor = Color.white;

	public void StartSetting()
	{
		count = 0;
		confirmedGrade = 0;
		heartColor = Color.white;
	}

	public void BlinkingHeart()
	{
		if (count < HEART_COUNT)
			count++;
	}

	public void ConfirmColor(int grade)
	{
		confirmedGrade = grade;
		heartColor = GradeColor(grade);
	}

	// White for the lowest grades, then green, blue, purple and gold for the best.
	public static Color GradeColor(int grade)
	{
		switch (grade)
		{
			case 0:
			case 1: return Color.white;
			case 2: return new Color(0.4f, 0.9f, 0.4f);
			case 3: return new Color(0.4f, 0.6f, 1f);
			case 4: return new Color(0.75f, 0.45f, 1f);
			default: return new Color(1f, 0.85f, 0.2f);
		}
	}
}
