/*
 * Moves one GameObject, DemoObject, along a recorded path of samples while the game runs, and
 * offers getters that read the same samples without moving anything. Start runs
 * InitializeMousePath once. It places the object at its first pose and arms the run flag
 * RuntimeAnimateTemp. Update then calls ApplyMousePath every frame: it waits out a start or end
 * delay, advances DemoObjectOffset, and either stops at CoordCount or loops for RuntimeIterations
 * passes. With BakeType 1 the pose is built up step by step from the relative arrays; otherwise
 * absolute samples are read directly or interpolated. Every method shares the tempfloat fields as
 * scratch space. Y values are negated whenever they are written to localPosition.
 */
using System;
using UnityEngine;

[Serializable]
public class MousePath : MonoBehaviour
{
	/// <summary>
	/// Absolute sample arrays, indexed from 0 to CoordCount - 1. Every absolute-mode method reads
	/// them at DemoObjectOffset or at a caller's index, so each array must hold at least CoordCount
	/// entries.
	/// </summary>
	public float[] CoordX;
	public float[] CoordY;
	public float[] CoordAngle;
	public float[] CoordTime;
	/// <summary>
	/// Per-sample step deltas, used only when BakeType is 1. Each step moves the object by the
	/// length of (XRelative, YRelative) along its current heading, then turns it by AngleRelative.
	/// </summary>
	public float[] CoordXRelative;
	public float[] CoordYRelative;
	public float[] CoordAngleRelative;
	public float[] CoordTimeRelative;
	/// <summary>
	/// Number of valid samples; indices wrap or clamp against it. The interpolating methods take a
	/// float modulo by it, so they need it to be at least 1.
	/// </summary>
	public int CoordCount;
	public int CoordSpace;
	public int DefaultSpace = 18000;
	public float TotalTime;
	/// <summary>
	/// When 1, the pose is built up in RuntimeCoordX/Y/Angle from the relative arrays. In that case
	/// the absolute Jump methods return at once and the interpolated getters return 0.
	/// </summary>
	public int BakeType;
	public float BakedCoordX;
	public float BakedCoordY;
	public float BakedAngle;
	public bool FoldScene = true;
	public bool FoldRecording = true;
	public bool FoldObject = true;
	public bool FoldRuntime = true;
	public bool FoldEditing = true;
	public bool FoldValues;
	public bool UpdateInspector = true;
	public bool VisualizePath = true;
	public bool VisualizeRelative;
	public float VisualX;
	public float VisualY;
	public float PrevX;
	public float PrevY;
	public float PrevAngle;
	/// <summary>
	/// Extra heading in degrees, added to RuntimeCoordAngle when choosing the step direction and
	/// when setting rotation in relative mode.
	/// </summary>
	public float VisualAngle;
	public int VisualizationLimit = 100;
	public int VisualizationStep = 1;
	public int VisualizationAnchor = 2;
	public bool OptimizeSpace;
	public int CropStart = 1;
	public int CropEnd = 1;
	public bool CropStartCursor = true;
	public bool CropEndCursor = true;
	public int Smoothing = 5;
	public float BeginAtX;
	public float BeginAtY;
	public float EndAtX;
	public float EndAtY;
	public float ScaleX = 1f;
	public float ScaleY = 1f;
	public float TranslateX = 1f;
	public float TranslateY;
	public float RotateBy;
	public float RotateXOffset;
	public float RotateYOffset;
	public bool RotateWorldCoords;
	public int ResampleTotal = 600;
	public float ResampleSecs = 10f;
	public int NormalizeSteps = 100;
	public float NormalizeSpan = 10f;
	public bool ColorizeSamples = true;
	public Color ColorizeColor = new Color(0.5f, 1f, 0f, 1f);
	public Color ColorizeOtherColor = new Color(1f, 1f, 1f, 1f);
	public int ColorizingSpan = 60;
	public bool IndicateStart = true;
	public bool IndicateEnd = true;
	public float IndicateStartSize = 10f;
	public float IndicateEndSize = 10f;
	public Color IndicateStartColor = new Color(0f, 1f, 0f, 1f);
	public Color IndicateEndColor = new Color(1f, 0f, 0f, 1f);
	public bool AnimateSamples;
	public bool AlwaysAnimate;
	public int AnimationFrame;
	public GameObject DemoObject;
	/// <summary>
	/// Index of the sample shown next. ApplyMousePath advances it, and JumpToMousePath,
	/// JumpToMousePathInterpolated and MousePathGoto overwrite it.
	/// </summary>
	public int DemoObjectOffset;
	public bool ShowObject = true;
	public bool AnimateObject;
	public bool AnimateRotation = true;
	/// <summary>
	/// Added to a sample's angle before the sign is flipped, so the object's z rotation is -(angle
	/// + RotationOffset).
	/// </summary>
	public float RotationOffset = 90f;
	public bool OffsetPosition;
	/// <summary>
	/// Shifts the placed point away from the sample along the heading rotated by -90 degrees
	/// (perpendicular) and along the heading itself (parallel). It applies only when OffsetPosition
	/// is true.
	/// </summary>
	public float OffsetPositionPerpendicular;
	public float OffsetPositionParallel;
	public float TimeScale = 2f;
	public float TimeScaleTo = 5;
	public bool RuntimeAnimate = true;
	/// <summary>
	/// Delays are measured in ticks of RuntimeAnimateOffsetTemp. A tick is one frame, or one
	/// deltaTime * RuntimeFrameRate step when RuntimeDeltaTime is set.
	/// </summary>
	public int RuntimeStartDelay;
	public int RuntimeEndDelay;
	public bool RuntimeLoop;
	/// <summary>
	/// A value above 0 gives a fixed number of passes, after which RuntimeLoop itself is set to
	/// false. A value of 0 or below never changes RuntimeLoop, so looping continues without end.
	/// </summary>
	public int RuntimeIterations = 1;
	public bool RuntimeDeltaTime;
	/// <summary>
	/// Samples advanced per second in delta-time mode. At 60 and a 30 fps frame (deltaTime about
	/// 0.033), the index moves about 2 samples per frame.
	/// </summary>
	public float RuntimeFrameRate = 60;
	public bool RuntimeStartAtCursor;
	public bool RuntimePauseOnStart;
	public GameObject OtherObject;
	public bool VisualizeOtherPath = true;
	public int InsertPathStart = -1;
	public int InsertPathEnd = -1;
	public int InsertPathPosition = -1;
	public int AddPathStartOffset = -1;
	public bool AddPathRepeat = true;
	public int AddPathEnd = -1;
	public bool ShowCursor = true;
	public int ValueEditOffset;
	public bool ValueEditCursor = true;
	public int AlignStartSpan = 30;
	public int AlignEndSpan = 30;
	public bool AlignStartCursor = true;
	public bool AlignEndCursor = true;
	public bool AlignStartGradual = true;
	public bool AlignEndGradual = true;
	public float AlignStartPower = 0.25f;
	public float AlignEndPower = 0.25f;
	/// <summary>
	/// Runtime working state. RuntimeAnimateTemp is the run/pause flag and RuntimeAnimatePathTemp
	/// holds the saved AnimateSamples. RuntimeAnimateOffsetTemp counts delay ticks against
	/// RuntimeAnimationDelayTemp, and RuntimeIterationsTemp counts the passes left.
	/// </summary>
	public bool RuntimeAnimatePathTemp;
	public bool RuntimeAnimateTemp;
	public float RuntimeAnimateOffsetTemp;
	public int RuntimeAnimationDelayTemp;
	public int RuntimeIterationsTemp;
	/// <summary>
	/// Fractional counterpart of DemoObjectOffset, used in delta-time mode so that sub-sample
	/// progress carries over between frames.
	/// </summary>
	public float DemoObjectOffsetFloat;
	/// <summary>
	/// Scratch values overwritten by nearly every method, including the getters. Do not rely on
	/// their contents across calls.
	/// </summary>
	public float tempfloat;
	public float tempfloat2;
	public float tempfloat3;
	public float tempfloat4;
	public float tempdistance;
	/// <summary>
	/// Degrees-to-radians factor for Mathf.Sin/Cos. It is assigned only in InitializeMousePath's
	/// play-mode branch, so the offset math in every other method depends on that branch having
	/// run.
	/// </summary>
	public float PI180;
	/// <summary>
	/// Current pose in relative mode. Y is kept with the opposite sign from localPosition.y, and
	/// the angle is kept in degrees within [0, 360) by the wrap steps.
	/// </summary>
	public float RuntimeCoordX;
	public float RuntimeCoordY;
	public float RuntimeCoordAngle;
	
	public void Awake()
	{
	}
	
	/// <summary>
	/// Unity calls this once before the first Update, so the start pose is set before
	/// ApplyMousePath ever runs.
	/// </summary>
	public void Start()
	{
		InitializeMousePath();
	}
	
	/// <summary>
	/// Unity calls this every frame; all stepping and delay counting happen inside ApplyMousePath.
	/// </summary>
	public void Update()
	{
		ApplyMousePath();
	}
	
	/// <summary>
	/// Puts back the AnimateSamples value that InitializeMousePath saved and cleared.
	/// </summary>
	public void Finish()
	{
		CleanMousePath();
	}
	
	/// <summary>
	/// Does anything only in play mode, with RuntimeAnimate on and DemoObject assigned. Otherwise
	/// RuntimeAnimateTemp stays false and ApplyMousePath stays idle.
	/// </summary>
	public virtual void InitializeMousePath()
	{
		var yes = true;
		if (Application.isPlaying && RuntimeAnimate == yes && DemoObject)
		{
			PI180 = 0.017453292f;
			// With RuntimeStartAtCursor, whatever DemoObjectOffset already holds becomes the start
			// index; otherwise playback starts at sample 0.
			if (!RuntimeStartAtCursor)
			{
				DemoObjectOffset = 0;
			}
			DemoObjectOffsetFloat = DemoObjectOffset;
			RuntimeAnimateTemp = true;
			// AnimateSamples is stored and switched off for the run; CleanMousePath writes the
			// stored value back.
			RuntimeAnimatePathTemp = AnimateSamples;
			AnimateSamples = false;
			ChangeActive(DemoObject, true);
			RuntimeAnimateOffsetTemp = 0;
			RuntimeAnimationDelayTemp = RuntimeStartDelay;
			RuntimeIterationsTemp = RuntimeIterations;
			// Relative mode takes the object's current transform as the starting pose instead of a
			// recorded sample. Y is negated to match the RuntimeCoordY sign convention.
			if (BakeType == 1)
			{
				RuntimeCoordX = DemoObject.transform.localPosition.x;
				RuntimeCoordY = -DemoObject.transform.localPosition.y;
				var localEulerAngles = DemoObject.transform.localEulerAngles;
				float _localEulerAngles;
				// RotationOffset is added to the object's z rotation, and that rotation plus
				// VisualAngle becomes the starting heading.
				localEulerAngles.z = _localEulerAngles = DemoObject.transform.localEulerAngles.z + RotationOffset;
				DemoObject.transform.localEulerAngles = localEulerAngles;
				RuntimeCoordAngle = DemoObject.transform.localEulerAngles.z + VisualAngle;
				if (OffsetPosition == yes)
				{
					// Offset math shared by every method. For heading 0 with perpendicular 2 and
					// parallel 0: cos(-90°)=0 and sin(-90°)=-1, so x is unchanged and y becomes
					// -RuntimeCoordY + 2, because the sine terms are subtracted to match the
					// flipped Y.
					tempfloat = OffsetPositionPerpendicular * Mathf.Cos((-90f + RuntimeCoordAngle) * PI180);
					tempfloat2 = OffsetPositionPerpendicular * Mathf.Sin((-90f + RuntimeCoordAngle) * PI180);
					tempfloat3 = OffsetPositionParallel * Mathf.Cos(RuntimeCoordAngle * PI180);
					tempfloat4 = OffsetPositionParallel * Mathf.Sin(RuntimeCoordAngle * PI180);
					DemoObject.transform.localPosition = new Vector3(RuntimeCoordX + tempfloat + tempfloat3, -RuntimeCoordY - tempfloat2 - tempfloat4, 0);
				}
				if (AnimateRotation == yes)
				{
					var rotz = -(RuntimeCoordAngle + RotationOffset + VisualAngle);
					var localEulerAngles2 = DemoObject.transform.localEulerAngles;
					float _localEulerAngles2;
					localEulerAngles2.z = _localEulerAngles2 = rotz;
					DemoObject.transform.localEulerAngles = localEulerAngles2;
				}
			}
			else
			{
				// Absolute mode puts the object on sample DemoObjectOffset. With
				// RuntimeStartAtCursor that index must already be below CoordCount, since nothing
				// wraps it here.
				if (OffsetPosition == yes)
				{
					tempfloat = OffsetPositionPerpendicular * Mathf.Cos((-90f + CoordAngle[DemoObjectOffset]) * PI180);
					tempfloat2 = OffsetPositionPerpendicular * Mathf.Sin((-90f + CoordAngle[DemoObjectOffset]) * PI180);
					tempfloat3 = OffsetPositionParallel * Mathf.Cos(CoordAngle[DemoObjectOffset] * PI180);
					tempfloat4 = OffsetPositionParallel * Mathf.Sin(CoordAngle[DemoObjectOffset] * PI180);
					DemoObject.transform.localPosition = new Vector3(CoordX[DemoObjectOffset] + tempfloat + tempfloat3, -CoordY[DemoObjectOffset] - tempfloat2 - tempfloat4, 0);
				}
				else
				{
					DemoObject.transform.localPosition = new Vector3(CoordX[DemoObjectOffset], -CoordY[DemoObjectOffset], 0);
				}
				if (AnimateRotation == yes)
				{
					var rotz2 = -(CoordAngle[DemoObjectOffset] + RotationOffset);
					var localEulerAngles3 = DemoObject.transform.localEulerAngles;
					float _localEulerAngles3;
					localEulerAngles3.z = _localEulerAngles3 = rotz2;
					DemoObject.transform.localEulerAngles = localEulerAngles3;
				}
			}
			// Leaves the object placed but stops ApplyMousePath until MousePathResume or
			// MousePathGoto sets RuntimeAnimateTemp again.
			if (RuntimePauseOnStart == yes)
			{
				MousePathPause();
			}
		}
	}
	
	/// <summary>
	/// Runs one frame of playback. The delay is checked first, then the looping or one-shot path is
	/// taken, each split into relative and absolute modes.
	/// </summary>
	public virtual void ApplyMousePath()
	{
		var yes = true;
		if (Application.isPlaying && RuntimeAnimateTemp == yes && DemoObject)
		{
			// While the counter is below the delay, the else branch only counts. With
			// RuntimeStartDelay 30 in frame mode, the counter reaches 30 after 30 frames and
			// movement begins on frame 31.
			if (RuntimeAnimateOffsetTemp >= RuntimeAnimationDelayTemp)
			{
				if (RuntimeLoop == yes)
				{
					// Relative mode shows the current pose first, then advances the index and
					// applies that sample's delta. The pose therefore always runs one step ahead
					// of what is displayed.
					if (BakeType == 1)
					{
						if (OffsetPosition == yes)
						{
							tempfloat = OffsetPositionPerpendicular * Mathf.Cos((-90f + RuntimeCoordAngle) * PI180);
							tempfloat2 = OffsetPositionPerpendicular * Mathf.Sin((-90f + RuntimeCoordAngle) * PI180);
							tempfloat3 = OffsetPositionParallel * Mathf.Cos(RuntimeCoordAngle * PI180);
							tempfloat4 = OffsetPositionParallel * Mathf.Sin(RuntimeCoordAngle * PI180);
							DemoObject.transform.localPosition = new Vector3(RuntimeCoordX + tempfloat + tempfloat3, -RuntimeCoordY - tempfloat2 - tempfloat4, 0);
						}
						else
						{
							DemoObject.transform.localPosition = new Vector3(RuntimeCoordX, -RuntimeCoordY, 0);
						}
						if (AnimateRotation == yes)
						{
							var rotz = -(RuntimeCoordAngle + RotationOffset + VisualAngle);
							var localEulerAngles = DemoObject.transform.localEulerAngles;
							float _localEulerAngles;
							localEulerAngles.z = _localEulerAngles = rotz;
							DemoObject.transform.localEulerAngles = localEulerAngles;
						}
						DemoObjectOffset++;
						if (DemoObjectOffset >= CoordCount)
						{
							// Example with RuntimeIterations 3: the temp count drops to 2 and then
							// 1 at the first two wraps. At the third wrap it hits 0, RuntimeLoop
							// becomes false, and on the next frame the one-shot branch sees the
							// index at CoordCount and stops.
							if (RuntimeIterations > 0)
							{
								RuntimeIterationsTemp--;
								if (RuntimeIterationsTemp == 0)
								{
									RuntimeLoop = false;
								}
							}
							// On a wrap, the pose is stepped with the last entry's delta and is
							// not reset. Each pass therefore continues from where the previous one
							// ended, and the end delay is armed before the next pass.
							if (RuntimeLoop == yes)
							{
								DemoObjectOffset = 0;
								RuntimeAnimateOffsetTemp = 0;
								RuntimeAnimationDelayTemp = RuntimeEndDelay;
								// The step length is the hypotenuse of the relative delta. For
								// delta (3, 4) it is 5, and at heading 90 with VisualAngle 0 the
								// direction is cos(0)=1, sin(0)=0, so X grows by 5.
								tempdistance = Mathf.Sqrt(CoordXRelative[CoordCount - 1] * CoordXRelative[CoordCount - 1] + CoordYRelative[CoordCount - 1] * CoordYRelative[CoordCount - 1]);
								RuntimeCoordX += tempdistance * Mathf.Cos((-90 + RuntimeCoordAngle + VisualAngle) * PI180);
								RuntimeCoordY += tempdistance * Mathf.Sin((-90 + RuntimeCoordAngle + VisualAngle) * PI180);
								RuntimeCoordAngle += CoordAngleRelative[CoordCount - 1];
								// A single add or subtract keeps the angle in [0, 360) only while
								// each relative angle step is smaller than 360 in size. For
								// example, 350 + 20 = 370 becomes 10.
								if (RuntimeCoordAngle < 0)
								{
									RuntimeCoordAngle += 360f;
								}
								if (RuntimeCoordAngle >= 360f)
								{
									RuntimeCoordAngle -= 360f;
								}
							}
						}
						else
						{
							tempdistance = Mathf.Sqrt(CoordXRelative[DemoObjectOffset] * CoordXRelative[DemoObjectOffset] + CoordYRelative[DemoObjectOffset] * CoordYRelative[DemoObjectOffset]);
							RuntimeCoordX += tempdistance * Mathf.Cos((-90 + RuntimeCoordAngle + VisualAngle) * PI180);
							RuntimeCoordY += tempdistance * Mathf.Sin((-90 + RuntimeCoordAngle + VisualAngle) * PI180);
							RuntimeCoordAngle += CoordAngleRelative[DemoObjectOffset];
							if (RuntimeCoordAngle < 0)
							{
								RuntimeCoordAngle += 360f;
							}
							if (RuntimeCoordAngle >= 360f)
							{
								RuntimeCoordAngle -= 360f;
							}
						}
					}
					else
					{
						// Delta-time mode shows the fractional position, then advances by elapsed
						// time. The integer index is truncated from the float so the end-of-path
						// check stays in whole samples.
						if (RuntimeDeltaTime == yes)
						{
							JumpToMousePathInterpolated(DemoObjectOffsetFloat);
							DemoObjectOffsetFloat += Time.deltaTime * RuntimeFrameRate;
							DemoObjectOffset = (int)DemoObjectOffsetFloat;
						}
						else
						{
							JumpToMousePath(DemoObjectOffset);
							DemoObjectOffset++;
						}
						if (DemoObjectOffset >= CoordCount)
						{
							if (RuntimeIterations > 0)
							{
								RuntimeIterationsTemp--;
								if (RuntimeIterationsTemp == 0)
								{
									RuntimeLoop = false;
								}
							}
							if (RuntimeLoop == yes)
							{
								DemoObjectOffset = 0;
								// Subtracting CoordCount instead of zeroing keeps the overshoot.
								// With 100 samples, 100.4 becomes 0.4.
								DemoObjectOffsetFloat -= CoordCount;
								RuntimeAnimateOffsetTemp = 0;
								RuntimeAnimationDelayTemp = RuntimeEndDelay;
							}
						}
					}
				}
				else
				{
					// Without looping, reaching CoordCount clears the run flag. The object keeps
					// the last pose it was given.
					if (DemoObjectOffset >= CoordCount)
					{
						RuntimeAnimateTemp = false;
					}
					else
					{
						if (BakeType == 1)
						{
							if (OffsetPosition == yes)
							{
								tempfloat = OffsetPositionPerpendicular * Mathf.Cos((-90f + RuntimeCoordAngle) * PI180);
								tempfloat2 = OffsetPositionPerpendicular * Mathf.Sin((-90f + RuntimeCoordAngle) * PI180);
								tempfloat3 = OffsetPositionParallel * Mathf.Cos(RuntimeCoordAngle * PI180);
								tempfloat4 = OffsetPositionParallel * Mathf.Sin(RuntimeCoordAngle * PI180);
								DemoObject.transform.localPosition = new Vector3(RuntimeCoordX + tempfloat + tempfloat3, -RuntimeCoordY - tempfloat2 - tempfloat4, 0);
							}
							else
							{
								DemoObject.transform.localPosition = new Vector3(RuntimeCoordX, -RuntimeCoordY, 0);
							}
							if (AnimateRotation == yes)
							{
								var rotz2 = -(RuntimeCoordAngle + RotationOffset + VisualAngle);
								var localEulerAngles2 = DemoObject.transform.localEulerAngles;
								float _localEulerAngles2;
								localEulerAngles2.z = _localEulerAngles2 = rotz2;
								DemoObject.transform.localEulerAngles = localEulerAngles2;
							}
							DemoObjectOffset++;
							// Guards the array reads: after the final sample is shown, no delta
							// past the end is applied.
							if (DemoObjectOffset < CoordCount)
							{
								tempdistance = Mathf.Sqrt(CoordXRelative[DemoObjectOffset] * CoordXRelative[DemoObjectOffset] + CoordYRelative[DemoObjectOffset] * CoordYRelative[DemoObjectOffset]);
								RuntimeCoordX += tempdistance * Mathf.Cos((-90 + RuntimeCoordAngle + VisualAngle) * PI180);
								RuntimeCoordY += tempdistance * Mathf.Sin((-90 + RuntimeCoordAngle + VisualAngle) * PI180);
								RuntimeCoordAngle += CoordAngleRelative[DemoObjectOffset];
								if (RuntimeCoordAngle < 0)
								{
									RuntimeCoordAngle += 360f;
								}
								if (RuntimeCoordAngle >= 360f)
								{
									RuntimeCoordAngle -= 360f;
								}
							}
						}
						else
						{
							if (RuntimeDeltaTime == yes)
							{
								JumpToMousePathInterpolated(DemoObjectOffsetFloat);
								DemoObjectOffsetFloat += Time.deltaTime * RuntimeFrameRate;
								DemoObjectOffset = (int)DemoObjectOffsetFloat;
							}
							else
							{
								JumpToMousePath(DemoObjectOffset);
								DemoObjectOffset++;
							}
						}
					}
				}
			}
			else
			{
				// Delay ticks advance by real elapsed time scaled by RuntimeFrameRate, or by one
				// per frame.
				if (RuntimeDeltaTime == yes)
				{
					RuntimeAnimateOffsetTemp += Time.deltaTime * RuntimeFrameRate;
				}
				else
				{
					RuntimeAnimateOffsetTemp += 1;
				}
			}
		}
	}
	
	/// <summary>
	/// Places the object exactly on one sample and records that index in DemoObjectOffset. It does
	/// nothing in relative mode.
	/// </summary>
	public virtual void JumpToMousePath(int Offset)
	{
		var yes = true;
		if (DemoObject)
		{
			if (BakeType == 1)
			{
				return;
			}
			// Wraps indices past the end: 105 with 100 samples becomes 5. C# % keeps the sign, so
			// a negative Offset stays negative and must not be passed.
			Offset %= CoordCount;
			DemoObjectOffset = Offset;
			if (OffsetPosition == yes)
			{
				tempfloat = OffsetPositionPerpendicular * Mathf.Cos((-90f + CoordAngle[DemoObjectOffset]) * PI180);
				tempfloat2 = OffsetPositionPerpendicular * Mathf.Sin((-90f + CoordAngle[DemoObjectOffset]) * PI180);
				tempfloat3 = OffsetPositionParallel * Mathf.Cos(CoordAngle[DemoObjectOffset] * PI180);
				tempfloat4 = OffsetPositionParallel * Mathf.Sin(CoordAngle[DemoObjectOffset] * PI180);
				DemoObject.transform.localPosition = new Vector3(CoordX[DemoObjectOffset] + tempfloat + tempfloat3, -CoordY[DemoObjectOffset] - tempfloat2 - tempfloat4, 0);
			}
			else
			{
				DemoObject.transform.localPosition = new Vector3(CoordX[DemoObjectOffset], -CoordY[DemoObjectOffset], 0);
			}
			if (AnimateRotation == yes)
			{
				var rotz = -(CoordAngle[DemoObjectOffset] + RotationOffset);
				var localEulerAngles = DemoObject.transform.localEulerAngles;
				float _localEulerAngles;
				localEulerAngles.z = _localEulerAngles = rotz;
				DemoObject.transform.localEulerAngles = localEulerAngles;
			}
		}
	}
	
	/// <summary>
	/// Gives the X that JumpToMousePath would set, without moving anything. There is no wrap or
	/// BakeType check, so Offset must be a valid index.
	/// </summary>
	public virtual float GetMousePathX(int Offset)
	{
		var yes = true;
		float r;
		if (OffsetPosition == yes)
		{
			tempfloat = OffsetPositionPerpendicular * Mathf.Cos((-90f + CoordAngle[Offset]) * PI180);
			tempfloat3 = OffsetPositionParallel * Mathf.Cos(CoordAngle[Offset] * PI180);
			r = CoordX[Offset] + tempfloat + tempfloat3;
		}
		else
		{
			r = CoordX[Offset];
		}
		return r;
	}
	
	/// <summary>
	/// Gives the Y that JumpToMousePath would set, with the stored Y negated and the offset sine
	/// terms subtracted. Offset must be a valid index.
	/// </summary>
	public virtual float GetMousePathY(int Offset)
	{
		var yes = true;
		float r;
		if (OffsetPosition == yes)
		{
			tempfloat2 = OffsetPositionPerpendicular * Mathf.Sin((-90f + CoordAngle[Offset]) * PI180);
			tempfloat4 = OffsetPositionParallel * Mathf.Sin(CoordAngle[Offset] * PI180);
			r = -CoordY[Offset] - tempfloat2 - tempfloat4;
		}
		else
		{
			r = -CoordY[Offset];
		}
		return r;
	}
	
	/// <summary>
	/// Gives the z rotation that JumpToMousePath would apply when AnimateRotation is on.
	/// </summary>
	public virtual float GetMousePathAngle(int Offset)
	{
		return -(CoordAngle[Offset] + RotationOffset);
	}
	
	/// <summary>
	/// Packs the placed x and y and the applied z rotation into one Vector3, so the z component
	/// holds an angle, not a depth.
	/// </summary>
	public virtual Vector3 GetMousePathSample(int Offset)
	{
		var yes = true;
		Vector3 r;
		if (OffsetPosition == yes)
		{
			tempfloat = OffsetPositionPerpendicular * Mathf.Cos((-90f + CoordAngle[Offset]) * PI180);
			tempfloat2 = OffsetPositionPerpendicular * Mathf.Sin((-90f + CoordAngle[Offset]) * PI180);
			tempfloat3 = OffsetPositionParallel * Mathf.Cos(CoordAngle[Offset] * PI180);
			tempfloat4 = OffsetPositionParallel * Mathf.Sin(CoordAngle[Offset] * PI180);
			r = new Vector3(CoordX[Offset] + tempfloat + tempfloat3, -CoordY[Offset] - tempfloat2 - tempfloat4, -(CoordAngle[Offset] + RotationOffset));
		}
		else
		{
			r = new Vector3(CoordX[Offset], -CoordY[Offset], -(CoordAngle[Offset] + RotationOffset));
		}
		return r;
	}
	
	/// <summary>
	/// Gives the raw stored sample: Y is not flipped, and neither the offset nor RotationOffset is
	/// applied.
	/// </summary>
	public virtual Vector3 GetMousePathData(int Offset)
	{
		return new Vector3(CoordX[Offset], CoordY[Offset], CoordAngle[Offset]);
	}
	
	/// <summary>
	/// Places the object between two samples by linear blending. The whole part of TimeOffset picks
	/// the sample and the fractional part is the blend weight.
	/// </summary>
	public virtual void JumpToMousePathInterpolated(float TimeOffset)
	{
		var yes = true;
		if (DemoObject)
		{
			if (BakeType == 1)
			{
				return;
			}
			// Wraps the float index and stores it back into both offset fields, so ApplyMousePath
			// keeps counting from the wrapped value.
			TimeOffset %= CoordCount * 1f;
			DemoObjectOffset = (int)TimeOffset;
			DemoObjectOffsetFloat = TimeOffset;
			var ratio = TimeOffset - Mathf.Floor(TimeOffset);
			// The next index is clamped to the last sample, so positions past the last sample stay
			// on it and never blend back toward sample 0. Example: 12.25 gives samples 12 and 13
			// at weight 0.25.
			var nextOffset = (int)(Mathf.Floor(TimeOffset) + 1);
			if (nextOffset >= CoordCount)
			{
				nextOffset = CoordCount - 1;
			}
			float x;
			x = default(float);
			float y;
			y = default(float);
			float nextX;
			nextX = default(float);
			float nextY;
			nextY = default(float);
			if (OffsetPosition == yes)
			{
				tempfloat = OffsetPositionPerpendicular * Mathf.Cos((-90f + CoordAngle[(int)TimeOffset]) * PI180);
				tempfloat2 = OffsetPositionPerpendicular * Mathf.Sin((-90f + CoordAngle[(int)TimeOffset]) * PI180);
				tempfloat3 = OffsetPositionParallel * Mathf.Cos(CoordAngle[(int)TimeOffset] * PI180);
				tempfloat4 = OffsetPositionParallel * Mathf.Sin(CoordAngle[(int)TimeOffset] * PI180);
				x = CoordX[(int)TimeOffset] + tempfloat + tempfloat3;
				y = -CoordY[(int)TimeOffset] - tempfloat2 - tempfloat4;
				tempfloat = OffsetPositionPerpendicular * Mathf.Cos((-90f + CoordAngle[nextOffset]) * PI180);
				tempfloat2 = OffsetPositionPerpendicular * Mathf.Sin((-90f + CoordAngle[nextOffset]) * PI180);
				tempfloat3 = OffsetPositionParallel * Mathf.Cos(CoordAngle[nextOffset] * PI180);
				tempfloat4 = OffsetPositionParallel * Mathf.Sin(CoordAngle[nextOffset] * PI180);
				nextX = CoordX[nextOffset] + tempfloat + tempfloat3;
				nextY = -CoordY[nextOffset] - tempfloat2 - tempfloat4;
				DemoObject.transform.localPosition = new Vector3(x + ratio * (nextX - x), y + ratio * (nextY - y), 0);
			}
			else
			{
				DemoObject.transform.localPosition = new Vector3(CoordX[(int)TimeOffset] + ratio * (CoordX[nextOffset] - CoordX[(int)TimeOffset]), -CoordY[(int)TimeOffset] + ratio * (-CoordY[nextOffset] + CoordY[(int)TimeOffset]), 0);
			}
			if (AnimateRotation == yes)
			{
				var prevAngle = CoordAngle[(int)TimeOffset];
				var nextAngle = CoordAngle[nextOffset];
				// When the two angles lie on opposite sides of ±180, one is shifted by 360 so the
				// blend takes the short way. For -170 and 170, prev becomes 190 and the halfway
				// value is 180 instead of 0.
				if (prevAngle < -125 && nextAngle > 125)
				{
					prevAngle += 360f;
				}
				else if (prevAngle > 125 && nextAngle < -125)
				{
					nextAngle += 360f;
				}
				prevAngle += RotationOffset;
				nextAngle += RotationOffset;
				var rotz = -(prevAngle + ratio * (nextAngle - prevAngle));
				var localEulerAngles = DemoObject.transform.localEulerAngles;
				float _localEulerAngles;
				localEulerAngles.z = _localEulerAngles = rotz;
				DemoObject.transform.localEulerAngles = localEulerAngles;
			}
		}
	}
	
	/// <summary>
	/// Interpolated X of the placed point, matching JumpToMousePathInterpolated without moving the
	/// object. It returns 0 in relative mode.
	/// </summary>
	public virtual float GetMousePathXInterpolated(float TimeOffset)
	{
		var yes = true;
		float r;
		if (BakeType == 1)
		{
			r = 0;
		}
		else
		{
			TimeOffset %= CoordCount * 1f;
			var ratio = TimeOffset - Mathf.Floor(TimeOffset);
			// For the non-negative values left after the modulo, truncating TimeOffset + 1 equals
			// floor + 1.
			var nextOffset = (int)(TimeOffset + 1);
			if (nextOffset >= CoordCount)
			{
				nextOffset = CoordCount - 1;
			}
			if (OffsetPosition == yes)
			{
				tempfloat = OffsetPositionPerpendicular * Mathf.Cos((-90f + CoordAngle[(int)TimeOffset]) * PI180);
				tempfloat3 = OffsetPositionParallel * Mathf.Cos(CoordAngle[(int)TimeOffset] * PI180);
				tempfloat = CoordX[(int)TimeOffset] + tempfloat + tempfloat3;
				tempfloat2 = OffsetPositionPerpendicular * Mathf.Cos((-90f + CoordAngle[nextOffset]) * PI180);
				tempfloat4 = OffsetPositionParallel * Mathf.Cos(CoordAngle[nextOffset] * PI180);
				tempfloat2 = CoordX[nextOffset] + tempfloat2 + tempfloat4;
				r = tempfloat + ratio * (tempfloat2 - tempfloat);
			}
			else
			{
				r = CoordX[(int)TimeOffset] + ratio * (CoordX[nextOffset] - CoordX[(int)TimeOffset]);
			}
		}
		return r;
	}
	
	/// <summary>
	/// Interpolated Y of the placed point with the flipped sign, built the same way as the X
	/// getter. It returns 0 in relative mode.
	/// </summary>
	public virtual float GetMousePathYInterpolated(float TimeOffset)
	{
		var yes = true;
		float r;
		if (BakeType == 1)
		{
			r = 0;
		}
		else
		{
			TimeOffset %= CoordCount * 1f;
			var ratio = TimeOffset - Mathf.Floor(TimeOffset);
			var nextOffset = (int)(TimeOffset + 1);
			if (nextOffset >= CoordCount)
			{
				nextOffset = CoordCount - 1;
			}
			if (OffsetPosition == yes)
			{
				tempfloat2 = OffsetPositionPerpendicular * Mathf.Sin((-90f + CoordAngle[(int)TimeOffset]) * PI180);
				tempfloat4 = OffsetPositionParallel * Mathf.Sin(CoordAngle[(int)TimeOffset] * PI180);
				tempfloat2 = -CoordY[(int)TimeOffset] - tempfloat2 - tempfloat4;
				tempfloat = OffsetPositionPerpendicular * Mathf.Sin((-90f + CoordAngle[nextOffset]) * PI180);
				tempfloat3 = OffsetPositionParallel * Mathf.Sin(CoordAngle[nextOffset] * PI180);
				tempfloat = -CoordY[nextOffset] - tempfloat - tempfloat3;
				r = tempfloat2 + ratio * (tempfloat - tempfloat2);
			}
			else
			{
				r = -CoordY[(int)TimeOffset] + ratio * (-CoordY[nextOffset] + CoordY[(int)TimeOffset]);
			}
		}
		return r;
	}
	
	/// <summary>
	/// The angles are negated before the seam check and RotationOffset is subtracted afterwards, so
	/// the result matches -(angle + RotationOffset) as applied by JumpToMousePathInterpolated.
	/// </summary>
	public virtual float GetMousePathAngleInterpolated(float TimeOffset)
	{
		float r;
		if (BakeType == 1)
		{
			r = 0;
		}
		else
		{
			TimeOffset %= CoordCount * 1f;
			var ratio = TimeOffset - Mathf.Floor(TimeOffset);
			var nextOffset = (int)(TimeOffset + 1);
			if (nextOffset >= CoordCount)
			{
				nextOffset = CoordCount - 1;
			}
			tempfloat = -CoordAngle[(int)TimeOffset];
			tempfloat2 = -CoordAngle[nextOffset];
			if (tempfloat < -125 && tempfloat2 > 125)
			{
				tempfloat += 360f;
			}
			else if (tempfloat > 125 && tempfloat2 < -125)
			{
				tempfloat2 += 360f;
			}
			tempfloat -= RotationOffset;
			tempfloat2 -= RotationOffset;
			r = tempfloat + ratio * (tempfloat2 - tempfloat);
		}
		return r;
	}
	
	/// <summary>
	/// Returns a boxed Vector3 (x, y, z rotation) normally, but a boxed int 0 in relative mode.
	/// Callers must check the type before unboxing.
	/// </summary>
	public virtual object GetMousePathSampleInterpolated(float TimeOffset)
	{
		var yes = true;
		object r;
		if (BakeType == 1)
		{
			r = 0;
		}
		else
		{
			TimeOffset %= CoordCount * 1f;
			var ratio = TimeOffset - Mathf.Floor(TimeOffset);
			var nextOffset = (int)(TimeOffset + 1);
			if (nextOffset >= CoordCount)
			{
				nextOffset = CoordCount - 1;
			}
			Vector3 sample;
			sample = default(Vector3);
			if (OffsetPosition == yes)
			{
				tempfloat = OffsetPositionPerpendicular * Mathf.Cos((-90f + CoordAngle[(int)TimeOffset]) * PI180);
				tempfloat3 = OffsetPositionParallel * Mathf.Cos(CoordAngle[(int)TimeOffset] * PI180);
				tempfloat = CoordX[(int)TimeOffset] + tempfloat + tempfloat3;
				tempfloat2 = OffsetPositionPerpendicular * Mathf.Cos((-90f + CoordAngle[nextOffset]) * PI180);
				tempfloat4 = OffsetPositionParallel * Mathf.Cos(CoordAngle[nextOffset] * PI180);
				tempfloat2 = CoordX[nextOffset] + tempfloat2 + tempfloat4;
				sample.x = tempfloat + ratio * (tempfloat2 - tempfloat);
				tempfloat2 = OffsetPositionPerpendicular * Mathf.Sin((-90f + CoordAngle[(int)TimeOffset]) * PI180);
				tempfloat4 = OffsetPositionParallel * Mathf.Sin(CoordAngle[(int)TimeOffset] * PI180);
				tempfloat2 = -CoordY[(int)TimeOffset] - tempfloat2 - tempfloat4;
				tempfloat = OffsetPositionPerpendicular * Mathf.Sin((-90f + CoordAngle[nextOffset]) * PI180);
				tempfloat3 = OffsetPositionParallel * Mathf.Sin(CoordAngle[nextOffset] * PI180);
				tempfloat = -CoordY[nextOffset] - tempfloat - tempfloat3;
				sample.y = tempfloat2 + ratio * (tempfloat - tempfloat2);
			}
			else
			{
				sample.x = CoordX[(int)TimeOffset] + ratio * (CoordX[nextOffset] - CoordX[(int)TimeOffset]);
				sample.y = -CoordY[(int)TimeOffset] + ratio * (-CoordY[nextOffset] + CoordY[(int)TimeOffset]);
			}
			tempfloat = -CoordAngle[(int)TimeOffset];
			tempfloat2 = -CoordAngle[nextOffset];
			if (tempfloat < -125 && tempfloat2 > 125)
			{
				tempfloat += 360f;
			}
			else if (tempfloat > 125 && tempfloat2 < -125)
			{
				tempfloat2 += 360f;
			}
			tempfloat -= RotationOffset;
			tempfloat2 -= RotationOffset;
			sample.z = tempfloat + ratio * (tempfloat2 - tempfloat);
			r = sample;
		}
		return r;
	}
	
	/// <summary>
	/// Blends the raw stored x, y and angle without flipping or offsets. After the seam shift the
	/// angle can go past 180. It returns a boxed int 0 in relative mode.
	/// </summary>
	public virtual object GetMousePathDataInterpolated(float TimeOffset)
	{
		object r;
		if (BakeType == 1)
		{
			r = 0;
		}
		else
		{
			TimeOffset %= CoordCount * 1f;
			var ratio = TimeOffset - Mathf.Floor(TimeOffset);
			var nextOffset = (int)(TimeOffset + 1);
			if (nextOffset >= CoordCount)
			{
				nextOffset = CoordCount - 1;
			}
			tempfloat = CoordAngle[(int)TimeOffset];
			tempfloat2 = CoordAngle[nextOffset];
			if (tempfloat < -125 && tempfloat2 > 125)
			{
				tempfloat += 360f;
			}
			else if (tempfloat > 125 && tempfloat2 < -125)
			{
				tempfloat2 += 360f;
			}
			r = new Vector3(CoordX[(int)TimeOffset] + ratio * (CoordX[nextOffset] - CoordX[(int)TimeOffset]), CoordY[(int)TimeOffset] + ratio * (CoordY[nextOffset] - CoordY[(int)TimeOffset]), tempfloat + ratio * (tempfloat2 - tempfloat));
		}
		return r;
	}
	
	/// <summary>
	/// If InitializeMousePath's play branch never ran, the value written back is whatever
	/// RuntimeAnimatePathTemp already holds.
	/// </summary>
	public virtual void CleanMousePath()
	{
		AnimateSamples = RuntimeAnimatePathTemp;
	}
	
	/// <summary>
	/// Clamps the index into range, for example -5 to 0 and 500 with 100 samples to 99, and resumes
	/// playback. The object moves on the next Update, not here.
	/// </summary>
	public virtual void MousePathGoto(int Index)
	{
		DemoObjectOffset = Mathf.Min(Mathf.Max(0, Index), CoordCount - 1);
		DemoObjectOffsetFloat = DemoObjectOffset;
		RuntimeAnimateTemp = true;
	}
	
	/// <summary>
	/// Only clears the run flag; the index, delay counter and relative pose are kept, so
	/// MousePathResume continues from the same point.
	/// </summary>
	public virtual void MousePathPause()
	{
		RuntimeAnimateTemp = false;
	}
	
	public virtual void MousePathResume()
	{
		RuntimeAnimateTemp = true;
	}
	
	/// <summary>
	/// Wraps SetActive so that subclasses can override how the object is shown.
	/// </summary>
	public virtual void ChangeActive(GameObject Obj, bool State)
	{
		Obj.SetActive(State);
	}
	
	public void Main()
	{
	}
}
