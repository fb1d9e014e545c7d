/*
 * Replays a sampled 2D path, read from a MousePath component on another object, by writing this
 * object's local position and z rotation once per Update. InitializeMousePathShared, run from
 * Start, finds that component, places the object at its first pose and arms the runtime counters.
 * ApplyMousePathShared, run from Update, waits out a start delay and then steps through the
 * samples, optionally rewinding after an end delay for a set number of passes. When the
 * MousePath's BakeType is 1, the pose is built by adding up per-sample relative steps in
 * RuntimeCoordX/Y/Angle; otherwise absolute samples are read, either one per frame or interpolated
 * at a frame rate. The other public methods jump, pause, resume or query samples, and they share
 * DemoObjectOffset and the tempfloat scratch fields with the playback loop.
 */
using UnityEngine;
using System;


[Serializable]
public class MousePathShared : MonoBehaviour
{
    /// <summary>
    /// Object expected to carry the MousePath component; when it is unset,
    /// InitializeMousePathShared arms nothing and Update never moves this object.
    /// </summary>
    public GameObject MousePathObject = null;
    /// <summary>
    /// Looked up from MousePathObject in InitializeMousePathShared; the playback and query methods
    /// test it before reading sample arrays.
    /// </summary>
    public MousePath MousePathScript = null;
    public bool FoldScene = true;
    public bool FoldObject = true;
    public bool FoldRecording = true;
    public bool FoldRuntime = true;
    public bool FoldValues = false;
    public bool VisualizePath = true;
    public bool VisualizeRelative = false;
    public float VisualX = 0.0F;
    public float VisualY = 0.0F;
    public float PrevX = 0.0F;
    public float PrevY = 0.0F;
    public float PrevAngle = 0.0F;
    /// <summary>
    /// In BakeType 1 playback this is added to the accumulated heading, both for the direction of
    /// each relative step and for the written rotation.
    /// </summary>
    public float VisualAngle = 0.0F;
    public int VisualizationLimit = 100;
    public int VisualizationStep = 1;
    public int VisualizationAnchor = 2;
    public bool ColorizeSamples = true;
    public Color ColorizeColor = new Color(0.5F,1.0F,0.0F,1.0F);
    public Color ColorizeOtherColor = new Color(1.0F,1.0F,1.0F,1.0F);
    public int ColorizingSpan = 60;
    public bool IndicateStart = true;
    public bool IndicateEnd = true;
    public float IndicateStartSize = 10.0F;
    public float IndicateEndSize = 10.0F;
    public Color IndicateStartColor = new Color(0.0F,1.0F,0.0F,1.0F);
    public Color IndicateEndColor = new Color(1.0F,0.0F,0.0F,1.0F);
    /// <summary>
    /// Turned off while runtime playback runs; its earlier value waits in RuntimeAnimatePathTemp
    /// until CleanSharedMousePath puts it back.
    /// </summary>
    public bool AnimateSamples = false;
    public bool AlwaysAnimate = false;
    public int AnimationFrame = 0;
    public bool AnimateObject = false;
    /// <summary>
    /// When false, only the position is written and the transform's rotation is left as it is.
    /// </summary>
    public bool AnimateRotation = true;
    /// <summary>
    /// Degrees added to a sample angle before it is negated into the z rotation; with the default
    /// 90, a sample angle of 0 gives z = -(0 + 90) = -90.
    /// </summary>
    public float RotationOffset = 90.0F;
    /// <summary>
    /// Shifts each placed position by OffsetPositionPerpendicular along the sample angle minus 90
    /// degrees and by OffsetPositionParallel along the sample angle, so the shift turns with the
    /// path.
    /// </summary>
    public bool OffsetPosition = false;
    public float OffsetPositionPerpendicular = 0.0F;
    public float OffsetPositionParallel = 0.0F;
    /// <summary>
    /// Index of the current sample; playback moves it forward and treats reaching
    /// MousePathScript.CoordCount as the end of a pass.
    /// </summary>
    public int DemoObjectOffset = 0;
    public bool ShowObject = true;
    /// <summary>
    /// Must be true when Start runs for playback to be armed; it is not checked again afterwards.
    /// </summary>
    public bool RuntimeAnimate = true;
    /// <summary>
    /// Wait before the first pass, counted in frames, or with RuntimeDeltaTime in units of
    /// Time.deltaTime * RuntimeFrameRate; RuntimeEndDelay is the matching wait before each repeat.
    /// </summary>
    public int RuntimeStartDelay = 0;
    public int RuntimeEndDelay = 0;
    /// <summary>
    /// Looping flag that playback itself clears once the counted passes are used up.
    /// </summary>
    public bool RuntimeLoop = false;
    /// <summary>
    /// Number of passes while looping; zero or less keeps looping with no end, since the countdown
    /// only runs when this is above zero.
    /// </summary>
    public int RuntimeIterations = 1;
    /// <summary>
    /// Selects time-based playback for absolute paths: the sample position advances by
    /// Time.deltaTime * RuntimeFrameRate and is interpolated. For BakeType 1 it only changes how
    /// the delays are counted.
    /// </summary>
    public bool RuntimeDeltaTime = false;
    public float RuntimeFrameRate = 60;
    /// <summary>
    /// When false the first pass starts at sample 0; when true it starts from whatever
    /// DemoObjectOffset already holds.
    /// </summary>
    public bool RuntimeStartAtCursor = false;
    /// <summary>
    /// Places the object at its start pose but leaves it still until SharedMousePathResume or
    /// SharedMousePathGoto is called.
    /// </summary>
    public bool RuntimePauseOnStart = false;
    public bool ShowCursor = true;
    public int ValueEditOffset = 0;
    public bool ValueEditCursor = true;
    /// <summary>
    /// Holds AnimateSamples while playback runs so CleanSharedMousePath can restore it.
    /// </summary>
    public bool RuntimeAnimatePathTemp = false;
    /// <summary>
    /// Live playing flag tested on every Update; set at start, by resume and by goto, cleared by
    /// pause and at the end of a non-looping pass.
    /// </summary>
    public bool RuntimeAnimateTemp = false;
    /// <summary>
    /// Delay counter that climbs toward RuntimeAnimationDelayTemp; samples only advance once it has
    /// reached that value.
    /// </summary>
    public float RuntimeAnimateOffsetTemp = 0.0F;
    /// <summary>
    /// Holds RuntimeStartDelay at first and RuntimeEndDelay after each rewind.
    /// </summary>
    public int RuntimeAnimationDelayTemp = 0;
    /// <summary>
    /// Working countdown of passes, copied from RuntimeIterations so that the configured count
    /// itself is not changed.
    /// </summary>
    public int RuntimeIterationsTemp = 1;
    /// <summary>
    /// Fractional sample position for time-based playback; DemoObjectOffset follows it as its
    /// integer part.
    /// </summary>
    public float DemoObjectOffsetFloat = 0.0F;
    /// <summary>
    /// Scratch values reused by nearly every method for offset terms and interpolation endpoints;
    /// any call overwrites them, so they carry no meaning between calls.
    /// </summary>
    public float tempfloat = 0.0F;
    public float tempfloat2 = 0.0F;
    public float tempfloat3 = 0.0F;
    public float tempfloat4 = 0.0F;
    /// <summary>
    /// Length of the relative step being applied in BakeType 1 playback.
    /// </summary>
    public float tempdistance = 0.0F;
    /// <summary>
    /// Factor applied to degree angles before Mathf.Cos and Mathf.Sin; it is assigned only inside
    /// InitializeMousePathShared.
    /// </summary>
    public float PI180 = 0.0F;
    /// <summary>
    /// Accumulated pose for BakeType 1 playback; Y is kept with the opposite sign of
    /// localPosition.y, and after each step the angle is pulled back toward 0..360 by adding or
    /// subtracting 360 once.
    /// </summary>
    public float RuntimeCoordX = 0.0F;
    public float RuntimeCoordY = 0.0F;
    public float RuntimeCoordAngle = 0.0F;
    public virtual void Awake(){
    }

    /// <summary>
    /// Arms playback once; the state set there is what each Update then consumes.
    /// </summary>
    public virtual void Start(){
    	InitializeMousePathShared();
    }

    /// <summary>
    /// Nothing moves until initialization has set RuntimeAnimateTemp and found the MousePath
    /// component.
    /// </summary>
    public virtual void Update(){
    	ApplyMousePathShared();
    }

    /// <summary>
    /// Unity does not send a message named Finish by itself, so AnimateSamples is put back only
    /// when some other code calls this.
    /// </summary>
    public virtual void Finish(){
    	CleanSharedMousePath();
    }

    /// <summary>
    /// Arms playback only in play mode, with RuntimeAnimate on and MousePathObject set; if that
    /// object has no MousePath component, nothing is changed.
    /// </summary>
    public virtual void InitializeMousePathShared(){
    	bool trueValue = true;
        if((Application.isPlaying && RuntimeAnimate == trueValue && MousePathObject)){
            MousePathScript = (MousePath)MousePathObject.GetComponent(typeof(MousePath));
            if(MousePathScript){
                PI180 = 0.0174532924F;
                // Without RuntimeStartAtCursor every run starts at sample 0; with it, a preset
                // DemoObjectOffset picks the starting sample and must be a valid index.
                if(!RuntimeStartAtCursor){
                    DemoObjectOffset = 0;
                }
                DemoObjectOffsetFloat = (float)DemoObjectOffset;
                RuntimeAnimateTemp = true;
                // AnimateSamples is saved and switched off for as long as playback runs.
                RuntimeAnimatePathTemp = AnimateSamples;
                AnimateSamples = false;
                ChangeActive(transform.gameObject, true);
                // The delay counter starts from zero against the start delay, and the pass
                // countdown is reloaded.
                RuntimeAnimateOffsetTemp = 0;
                RuntimeAnimationDelayTemp = RuntimeStartDelay;
                RuntimeIterationsTemp = RuntimeIterations;
                // BakeType 1 seeds the accumulated pose from the current transform instead of from
                // stored samples.
                if((MousePathScript.BakeType == 1)){
                    RuntimeCoordX = transform.localPosition.x;
                    // Stored negated because every write back uses -RuntimeCoordY as the local y.
                    RuntimeCoordY = -transform.localPosition.y;
                    float z;
                    // RotationOffset is added to the current z rotation, and the result plus
                    // VisualAngle becomes the starting heading. Example: z = 0, RotationOffset 90,
                    // VisualAngle 0 gives heading 90; with AnimateRotation the z rotation is then
                    // set to -(90 + 90 + 0) = -180.
                    z = transform.localEulerAngles.z + RotationOffset;
                    Vector3 euler;
                    euler = transform.localEulerAngles;
                    euler.z = z;
                    var newEuler = euler;
                    transform.localEulerAngles = newEuler;
                    RuntimeCoordAngle = transform.localEulerAngles.z + VisualAngle;
                    if((OffsetPosition == trueValue)){
                        // Perpendicular and parallel offset terms. Example: heading 0,
                        // perpendicular 10, parallel 0 gives cos(-90°) = 0 and sin(-90°) = -1, so
                        // tempfloat = 0, tempfloat2 = -10, and the object sits at x =
                        // RuntimeCoordX, y = -RuntimeCoordY + 10.
                        tempfloat = (OffsetPositionPerpendicular * Mathf.Cos(((-90.0F + RuntimeCoordAngle) * PI180)));
                        tempfloat2 = (OffsetPositionPerpendicular * Mathf.Sin(((-90.0F + RuntimeCoordAngle) * PI180)));
                        tempfloat3 = (OffsetPositionParallel * Mathf.Cos(((RuntimeCoordAngle) * PI180)));
                        tempfloat4 = (OffsetPositionParallel * Mathf.Sin(((RuntimeCoordAngle) * PI180)));
                        transform.localPosition = new Vector3((RuntimeCoordX + tempfloat + tempfloat3), (-RuntimeCoordY - tempfloat2 - tempfloat4), 0.0F);
                    }
                    if((AnimateRotation == trueValue)){
                        float rotationZ;
                        rotationZ = (-(RuntimeCoordAngle + RotationOffset + VisualAngle));
                        Vector3 rotationEuler;
                        rotationEuler = transform.localEulerAngles;
                        rotationEuler.z = rotationZ;
                        var newRotationEuler = rotationEuler;
                        transform.localEulerAngles = newRotationEuler;
                    }
                }
                else{
                    // Absolute paths place the object on sample DemoObjectOffset, read straight
                    // from the MousePath arrays.
                    if((OffsetPosition == trueValue)){
                        tempfloat = (OffsetPositionPerpendicular * Mathf.Cos(((-90.0F + MousePathScript.CoordAngle[DemoObjectOffset]) * PI180)));
                        tempfloat2 = (OffsetPositionPerpendicular * Mathf.Sin(((-90.0F + MousePathScript.CoordAngle[DemoObjectOffset]) * PI180)));
                        tempfloat3 = (OffsetPositionParallel * Mathf.Cos(((MousePathScript.CoordAngle[DemoObjectOffset]) * PI180)));
                        tempfloat4 = (OffsetPositionParallel * Mathf.Sin(((MousePathScript.CoordAngle[DemoObjectOffset]) * PI180)));
                        transform.localPosition = new Vector3((MousePathScript.CoordX[DemoObjectOffset] + tempfloat + tempfloat3), (-MousePathScript.CoordY[DemoObjectOffset] - tempfloat2 - tempfloat4), 0.0F);
                    }
                    else{
                        transform.localPosition = new Vector3(MousePathScript.CoordX[DemoObjectOffset], -MousePathScript.CoordY[DemoObjectOffset], 0.0F);
                    }
                    if((AnimateRotation == trueValue)){
                        float rotationZ;
                        // Sample angles are negated into the z rotation, after RotationOffset is
                        // added.
                        rotationZ = (-(MousePathScript.CoordAngle[DemoObjectOffset] + RotationOffset));
                        Vector3 rotationEuler;
                        rotationEuler = transform.localEulerAngles;
                        rotationEuler.z = rotationZ;
                        var newRotationEuler = rotationEuler;
                        transform.localEulerAngles = newRotationEuler;
                    }
                }
                // The start pose is already written, so pausing here leaves the object shown at
                // its first sample.
                if((RuntimePauseOnStart == trueValue)){
                    SharedMousePathPause();
                }
            }
        }
    }

    /// <summary>
    /// Runs one playback step per frame: first the delay phase, then either a looping or a one-shot
    /// advance, each split by BakeType. The current pose is written before the index moves, so the
    /// sample shown on a frame is the one the index held when the frame began.
    /// </summary>
    public virtual void ApplyMousePathShared(){
    	bool trueValue = true;
        if(((Application.isPlaying && MousePathScript && RuntimeAnimateTemp == trueValue))){
            // Delay phase: no movement until the counter reaches the current delay, which is the
            // start delay first and the end delay after each rewind.
            if((RuntimeAnimateOffsetTemp < RuntimeAnimationDelayTemp)){
                if(RuntimeDeltaTime == trueValue){
                    // Time-based delay. Example: RuntimeFrameRate 60 and a frame of 0.02 s add
                    // 1.2, so a delay of 60 lasts about one second.
                    RuntimeAnimateOffsetTemp += (Time.deltaTime * (float)RuntimeFrameRate);
                }
                else{
                    RuntimeAnimateOffsetTemp += 1;
                }
            }
            else{
                if(RuntimeLoop == true){
                    // Writes the accumulated pose, then moves the index forward and adds the next
                    // relative step, so each frame shows the pose built up to the previous step.
                    if((MousePathScript.BakeType == 1)){
                        if(OffsetPosition == trueValue){
                            tempfloat = (OffsetPositionPerpendicular * Mathf.Cos(((-90.0F + RuntimeCoordAngle) * PI180)));
                            tempfloat2 = (OffsetPositionPerpendicular * Mathf.Sin(((-90.0F + RuntimeCoordAngle) * PI180)));
                            tempfloat3 = (OffsetPositionParallel * Mathf.Cos(((RuntimeCoordAngle) * PI180)));
                            tempfloat4 = (OffsetPositionParallel * Mathf.Sin(((RuntimeCoordAngle) * PI180)));
                            transform.localPosition = new Vector3((RuntimeCoordX + tempfloat + tempfloat3), (-RuntimeCoordY - tempfloat2 - tempfloat4), 0.0F);
                        }
                        else{
                            transform.localPosition = new Vector3(RuntimeCoordX, -RuntimeCoordY, 0.0F);
                        }
                        if((AnimateRotation == trueValue)){
                            float rotationZ;
                            rotationZ = (-(RuntimeCoordAngle + RotationOffset + VisualAngle));
                            Vector3 rotationEuler;
                            rotationEuler = transform.localEulerAngles;
                            rotationEuler.z = rotationZ;
                            var newRotationEuler = rotationEuler;
                            transform.localEulerAngles = newRotationEuler;
                        }
                        DemoObjectOffset = (DemoObjectOffset + 1);
                        // End of a pass. Example: RuntimeIterations 2 sets the countdown to 2; the
                        // first end makes it 1 and rewinds, the second makes it 0 and clears
                        // RuntimeLoop, so later frames take the one-shot branch, which stops at
                        // once because the index is already at CoordCount.
                        if((DemoObjectOffset >= MousePathScript.CoordCount)){
                            if(RuntimeIterations > 0){
                                RuntimeIterationsTemp = (RuntimeIterationsTemp - 1);
                                if(RuntimeIterationsTemp == 0){
                                    RuntimeLoop = false;
                                }
                            }
                            // Rewinding restarts the delay counter against the end delay.
                            if(RuntimeLoop == trueValue){
                                DemoObjectOffset = 0;
                                RuntimeAnimateOffsetTemp = 0;
                                RuntimeAnimationDelayTemp = RuntimeEndDelay;
                                // RuntimeCoordX/Y/Angle are not reset, so the next pass continues
                                // from the pose the accumulation has reached, with the step stored
                                // at the last sample added on.
                                tempdistance = Mathf.Sqrt(MousePathScript.CoordXRelative[(MousePathScript.CoordCount - 1)] * MousePathScript.CoordXRelative[(MousePathScript.CoordCount - 1)] + MousePathScript.CoordYRelative[(MousePathScript.CoordCount - 1)] * MousePathScript.CoordYRelative[(MousePathScript.CoordCount - 1)]);
                                RuntimeCoordX += tempdistance * Mathf.Cos(((-90.0F + RuntimeCoordAngle + VisualAngle) * PI180));
                                RuntimeCoordY += tempdistance * Mathf.Sin(((-90.0F + RuntimeCoordAngle + VisualAngle) * PI180));
                                RuntimeCoordAngle += MousePathScript.CoordAngleRelative[(MousePathScript.CoordCount - 1)];
                                // One correction each way keeps the heading near 0..360. Example:
                                // 350 + 20 = 370 becomes 10, and -15 becomes 345.
                                if(!(RuntimeCoordAngle >= 0)){
                                    RuntimeCoordAngle += 360.0F;
                                }
                                if(!(RuntimeCoordAngle < 360.0F)){
                                    RuntimeCoordAngle -= 360.0F;
                                }
                            }
                        }
                        else{
                            // Only the length of the stored relative step is used; its direction
                            // comes from the accumulated heading. Example: relative (3, 4) gives
                            // 5; with heading 90 and VisualAngle 0 the direction is cos(0) = 1,
                            // sin(0) = 0, so RuntimeCoordX grows by 5.
                            tempdistance = Mathf.Sqrt(MousePathScript.CoordXRelative[DemoObjectOffset] * MousePathScript.CoordXRelative[DemoObjectOffset] + MousePathScript.CoordYRelative[DemoObjectOffset] * MousePathScript.CoordYRelative[DemoObjectOffset]);
                            RuntimeCoordX += tempdistance * Mathf.Cos(((-90.0F + RuntimeCoordAngle + VisualAngle) * PI180));
                            RuntimeCoordY += tempdistance * Mathf.Sin(((-90.0F + RuntimeCoordAngle + VisualAngle) * PI180));
                            RuntimeCoordAngle += MousePathScript.CoordAngleRelative[DemoObjectOffset];
                            if(!(RuntimeCoordAngle >= 0)){
                                RuntimeCoordAngle += 360.0F;
                            }
                            if(!(RuntimeCoordAngle < 360.0F)){
                                RuntimeCoordAngle -= 360.0F;
                            }
                        }
                    }
                    else{
                        // Time-based playback draws the fractional position first and advances
                        // afterwards. Example: RuntimeFrameRate 60 and a frame of 0.02 s move 1.2
                        // samples.
                        if(RuntimeDeltaTime == trueValue){
                            // That call wraps its input by CoordCount and writes DemoObjectOffset
                            // and DemoObjectOffsetFloat itself before the advance below.
                            JumpToMousePathInterpolated(DemoObjectOffsetFloat);
                            DemoObjectOffsetFloat += Time.deltaTime * (float)RuntimeFrameRate;
                            DemoObjectOffset = (int)DemoObjectOffsetFloat;
                        }
                        else{
                            // Frame-based playback shows exactly one stored sample per frame.
                            JumpToMousePath(DemoObjectOffset);
                            DemoObjectOffset = DemoObjectOffset + 1;
                        }
                        if((DemoObjectOffset >= MousePathScript.CoordCount)){
                            if(RuntimeIterations > 0){
                                RuntimeIterationsTemp = (RuntimeIterationsTemp - 1);
                                if(RuntimeIterationsTemp == 0){
                                    RuntimeLoop = false;
                                }
                            }
                            if(RuntimeLoop == trueValue){
                                DemoObjectOffset = 0;
                                // Subtracting CoordCount instead of zeroing keeps the overshoot.
                                // Example: CoordCount 100 and a position of 100.4 restart the next
                                // pass at 0.4.
                                DemoObjectOffsetFloat -= MousePathScript.CoordCount;
                                RuntimeAnimateOffsetTemp = 0;
                                RuntimeAnimationDelayTemp = RuntimeEndDelay;
                            }
                        }
                    }
                }
                else{
                    // One-shot end: the last sample was written on an earlier frame, so reaching
                    // CoordCount only stops playback.
                    if((DemoObjectOffset >= MousePathScript.CoordCount)){
                        RuntimeAnimateTemp = false;
                    }
                    else{
                        // Same accumulation as the looping branch, without a rewind when the pass
                        // ends.
                        if((MousePathScript.BakeType == 1)){
                            if(OffsetPosition == trueValue){
                                tempfloat = (OffsetPositionPerpendicular * Mathf.Cos(((-90.0F + RuntimeCoordAngle) * PI180)));
                                tempfloat2 = (OffsetPositionPerpendicular * Mathf.Sin(((-90.0F + RuntimeCoordAngle) * PI180)));
                                tempfloat3 = (OffsetPositionParallel * Mathf.Cos(((RuntimeCoordAngle) * PI180)));
                                tempfloat4 = (OffsetPositionParallel * Mathf.Sin(((RuntimeCoordAngle) * PI180)));
                                transform.localPosition = new Vector3((RuntimeCoordX + tempfloat + tempfloat3), (-RuntimeCoordY - tempfloat2 - tempfloat4), 0.0F);
                            }
                            else{
                                transform.localPosition = new Vector3(RuntimeCoordX, -RuntimeCoordY, 0.0F);
                            }
                            if((AnimateRotation == trueValue)){
                                float rotationZ;
                                rotationZ = (-(RuntimeCoordAngle + RotationOffset + VisualAngle));
                                Vector3 rotationEuler;
                                rotationEuler = transform.localEulerAngles;
                                rotationEuler.z = rotationZ;
                                var newRotationEuler = rotationEuler;
                                transform.localEulerAngles = newRotationEuler;
                            }
                            DemoObjectOffset = DemoObjectOffset + 1;
                            // Guards the relative arrays: after the last sample the index equals
                            // CoordCount, and no further step is read.
                            if((DemoObjectOffset < MousePathScript.CoordCount)){
                                tempdistance = Mathf.Sqrt(MousePathScript.CoordXRelative[DemoObjectOffset] * MousePathScript.CoordXRelative[DemoObjectOffset] + MousePathScript.CoordYRelative[DemoObjectOffset] * MousePathScript.CoordYRelative[DemoObjectOffset]);
                                RuntimeCoordX += tempdistance * Mathf.Cos(((-90.0F + RuntimeCoordAngle + VisualAngle) * PI180));
                                RuntimeCoordY += tempdistance * Mathf.Sin(((-90.0F + RuntimeCoordAngle + VisualAngle) * PI180));
                                RuntimeCoordAngle += MousePathScript.CoordAngleRelative[DemoObjectOffset];
                                if(!(RuntimeCoordAngle >= 0)){
                                    RuntimeCoordAngle += 360.0F;
                                }
                                if(!(RuntimeCoordAngle < 360.0F)){
                                    RuntimeCoordAngle -= 360.0F;
                                }
                            }
                        }
                        else{
                            // Time-based one-shot playback; once the advance pushes
                            // DemoObjectOffset to CoordCount or more, the check above stops
                            // playback on the next frame.
                            if(RuntimeDeltaTime == trueValue){
                                JumpToMousePathInterpolated(DemoObjectOffsetFloat);
                                DemoObjectOffsetFloat += Time.deltaTime * (float)RuntimeFrameRate;
                                DemoObjectOffset = (int)DemoObjectOffsetFloat;
                            }
                            else{
                                JumpToMousePath(DemoObjectOffset);
                                DemoObjectOffset = DemoObjectOffset + 1;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Places the object on one stored sample and makes it the current index, so playback carries
    /// on from there. BakeType 1 is ignored because its pose comes from accumulated steps, not from
    /// absolute samples.
    /// </summary>
    public virtual void JumpToMousePath(int Offset){
    	bool trueValue = true;
        if((MousePathScript)){
            if((MousePathScript.BakeType == 1)){
                return;
            }
            // Wraps the request into the path. Example: CoordCount 50 and Offset 120 give sample
            // 20.
            Offset %= MousePathScript.CoordCount;
            DemoObjectOffset = Offset;
            if((OffsetPosition == trueValue)){
                tempfloat = (OffsetPositionPerpendicular * Mathf.Cos(((-90.0F + MousePathScript.CoordAngle[DemoObjectOffset]) * PI180)));
                tempfloat2 = (OffsetPositionPerpendicular * Mathf.Sin(((-90.0F + MousePathScript.CoordAngle[DemoObjectOffset]) * PI180)));
                tempfloat3 = (OffsetPositionParallel * Mathf.Cos(((MousePathScript.CoordAngle[DemoObjectOffset]) * PI180)));
                tempfloat4 = (OffsetPositionParallel * Mathf.Sin(((MousePathScript.CoordAngle[DemoObjectOffset]) * PI180)));
                transform.localPosition = new Vector3((MousePathScript.CoordX[DemoObjectOffset] + tempfloat + tempfloat3), (-MousePathScript.CoordY[DemoObjectOffset] - tempfloat2 - tempfloat4), 0.0F);
            }
            else{
                transform.localPosition = new Vector3(MousePathScript.CoordX[DemoObjectOffset], -MousePathScript.CoordY[DemoObjectOffset], 0.0F);
            }
            if((AnimateRotation == trueValue)){
                float rotationZ;
                rotationZ = (-(MousePathScript.CoordAngle[DemoObjectOffset] + RotationOffset));
                Vector3 rotationEuler;
                rotationEuler = transform.localEulerAngles;
                rotationEuler.z = rotationZ;
                var newRotationEuler = rotationEuler;
                transform.localEulerAngles = newRotationEuler;
            }
        }
    }

    /// <summary>
    /// Placed X of sample Offset, including the position offset. Offset is used as an index without
    /// wrapping, so it must lie inside the sample arrays, and the shared scratch fields are
    /// overwritten.
    /// </summary>
    public virtual float GetMousePathX(int Offset){
    	bool trueValue = true;
        float returnval;
        if((MousePathScript)){
            if((OffsetPosition == trueValue)){
                tempfloat = (OffsetPositionPerpendicular * Mathf.Cos(((-90.0F + MousePathScript.CoordAngle[Offset]) * PI180)));
                tempfloat3 = (OffsetPositionParallel * Mathf.Cos(((MousePathScript.CoordAngle[Offset]) * PI180)));
                returnval = (MousePathScript.CoordX[Offset] + tempfloat + tempfloat3);
            }
            else{
                returnval = MousePathScript.CoordX[Offset];
            }
        }
        else{
            returnval = 0.0F;
        }
        return returnval;
    }

    /// <summary>
    /// Placed Y of sample Offset: the stored Y negated, then shifted by the offset terms, with the
    /// same index rule as GetMousePathX.
    /// </summary>
    public virtual float GetMousePathY(int Offset){
    	bool trueValue = true;
        float returnval;
        if((MousePathScript)){
            if((OffsetPosition == trueValue)){
                tempfloat2 = (OffsetPositionPerpendicular * Mathf.Sin(((-90.0F + MousePathScript.CoordAngle[Offset]) * PI180)));
                tempfloat4 = (OffsetPositionParallel * Mathf.Sin(((MousePathScript.CoordAngle[Offset]) * PI180)));
                returnval = (-MousePathScript.CoordY[Offset] - tempfloat2 - tempfloat4);
            }
            else{
                returnval = -MousePathScript.CoordY[Offset];
            }
        }
        else{
            returnval = 0.0F;
        }
        return returnval;
    }

    /// <summary>
    /// Z rotation the object would get at sample Offset, -(angle + RotationOffset); the position
    /// offset does not change it.
    /// </summary>
    public virtual float GetMousePathAngle(int Offset){
        float returnval;
        if((MousePathScript)){
            returnval = (-(MousePathScript.CoordAngle[Offset] + RotationOffset));
        }
        else{
            returnval = 0.0F;
        }
        return returnval;
    }

    /// <summary>
    /// Packs the placed x, the placed y and the z rotation of sample Offset into one Vector3, the
    /// same values JumpToMousePath would write.
    /// </summary>
    public virtual Vector3 GetMousePathSample(int Offset){
    	bool trueValue = true;
        Vector3 returnval;
        if((MousePathScript)){
            if((OffsetPosition == trueValue)){
                tempfloat = (OffsetPositionPerpendicular * Mathf.Cos(((-90.0F + MousePathScript.CoordAngle[Offset]) * PI180)));
                tempfloat2 = (OffsetPositionPerpendicular * Mathf.Sin(((-90.0F + MousePathScript.CoordAngle[Offset]) * PI180)));
                tempfloat3 = (OffsetPositionParallel * Mathf.Cos(((MousePathScript.CoordAngle[Offset]) * PI180)));
                tempfloat4 = (OffsetPositionParallel * Mathf.Sin(((MousePathScript.CoordAngle[Offset]) * PI180)));
                returnval = new Vector3((MousePathScript.CoordX[Offset] + tempfloat + tempfloat3), (-MousePathScript.CoordY[Offset] - tempfloat2 - tempfloat4), -(MousePathScript.CoordAngle[Offset] + RotationOffset));
            }
            else{
                returnval = new Vector3(MousePathScript.CoordX[Offset], -MousePathScript.CoordY[Offset], -(MousePathScript.CoordAngle[Offset] + RotationOffset));
            }
        }
        else{
            returnval = new Vector3(0.0F, 0.0F, 0.0F);
        }
        return returnval;
    }

    /// <summary>
    /// Raw stored values, with Y not negated and the angle without RotationOffset, unlike
    /// GetMousePathSample.
    /// </summary>
    public virtual Vector3 GetMousePathData(int Offset){
    	Vector3 returnval;
        if((MousePathScript)){
            returnval = new Vector3(MousePathScript.CoordX[Offset], MousePathScript.CoordY[Offset], MousePathScript.CoordAngle[Offset]);
        }
        else{
            returnval = new Vector3(0.0F, 0.0F, 0.0F);
        }
        return returnval;
    }

    /// <summary>
    /// Moves the object to a fractional sample position, blending linearly between the two
    /// surrounding samples. It also writes DemoObjectOffset and DemoObjectOffsetFloat, so playback
    /// goes on from the wrapped position.
    /// </summary>
    public virtual void JumpToMousePathInterpolated(float TimeOffset){
    	bool trueValue = true;
        if((MousePathScript)){
            if((MousePathScript.BakeType == 1)){
                return;
            }
            // Example: CoordCount 10 and TimeOffset 12.25 wrap to 2.25, so the object lies between
            // samples 2 and 3 with weight 0.25.
            TimeOffset %= (MousePathScript.CoordCount*1.0f);
            DemoObjectOffset = (int)TimeOffset;
            DemoObjectOffsetFloat = TimeOffset;
            float timenormalized;
            timenormalized = TimeOffset - Mathf.Floor(TimeOffset);
            int nextvar;
            nextvar = (int)(Mathf.Floor(TimeOffset) + 1);
            // On the last sample there is no next one, so both ends are the same sample and the
            // object holds still. Example: 9.5 with CoordCount 10 stays on sample 9.
            if((nextvar >= MousePathScript.CoordCount)){
                nextvar = MousePathScript.CoordCount - 1;
            }
            float tempvaluex;
            tempvaluex = 0f;
            float tempvaluey;
            tempvaluey = 0f;
            float tempvaluex2;
            tempvaluex2 = 0f;
            float tempvaluey2;
            tempvaluey2 = 0f;
            // The offset is worked out at both ends and the shifted points are blended, so the
            // shift follows the turn between the two samples.
            if((OffsetPosition == trueValue)){
                tempfloat = (OffsetPositionPerpendicular * Mathf.Cos(((-90.0F + MousePathScript.CoordAngle[(int)TimeOffset]) * PI180)));
                tempfloat2 = (OffsetPositionPerpendicular * Mathf.Sin(((-90.0F + MousePathScript.CoordAngle[(int)TimeOffset]) * PI180)));
                tempfloat3 = (OffsetPositionParallel * Mathf.Cos(((MousePathScript.CoordAngle[(int)TimeOffset]) * PI180)));
                tempfloat4 = (OffsetPositionParallel * Mathf.Sin(((MousePathScript.CoordAngle[(int)TimeOffset]) * PI180)));
                tempvaluex = MousePathScript.CoordX[(int)TimeOffset] + tempfloat + tempfloat3;
                tempvaluey = -MousePathScript.CoordY[(int)TimeOffset] - tempfloat2 - tempfloat4;
                tempfloat = (OffsetPositionPerpendicular * Mathf.Cos(((-90.0F + MousePathScript.CoordAngle[nextvar]) * PI180)));
                tempfloat2 = (OffsetPositionPerpendicular * Mathf.Sin(((-90.0F + MousePathScript.CoordAngle[nextvar]) * PI180)));
                tempfloat3 = (OffsetPositionParallel * Mathf.Cos(((MousePathScript.CoordAngle[nextvar]) * PI180)));
                tempfloat4 = (OffsetPositionParallel * Mathf.Sin(((MousePathScript.CoordAngle[nextvar]) * PI180)));
                tempvaluex2 = MousePathScript.CoordX[nextvar] + tempfloat + tempfloat3;
                tempvaluey2 = -MousePathScript.CoordY[nextvar] - tempfloat2 - tempfloat4;
                transform.localPosition = new Vector3(tempvaluex + timenormalized*(tempvaluex2-tempvaluex), tempvaluey + timenormalized*(tempvaluey2-tempvaluey), 0.0F);
            }
            else{
                transform.localPosition = new Vector3(MousePathScript.CoordX[(int)TimeOffset] + timenormalized*(MousePathScript.CoordX[nextvar]-MousePathScript.CoordX[(int)TimeOffset]), -MousePathScript.CoordY[(int)TimeOffset] + timenormalized*(-MousePathScript.CoordY[nextvar]+MousePathScript.CoordY[(int)TimeOffset]), 0.0F);
            }
            if((AnimateRotation == trueValue)){
                float tempanglefirst;
                float tempanglesecond;
                tempanglefirst = MousePathScript.CoordAngle[(int)TimeOffset];
                tempanglesecond = MousePathScript.CoordAngle[nextvar];
                // Blends the short way around the ±180 seam. Example: -170 and 170 become 190 and
                // 170, and halfway gives 180 rather than 0.
                if((tempanglefirst < -125 && tempanglesecond > 125)){
                    tempanglefirst += 360;
                }
                else{
                    if((tempanglefirst > 125 && tempanglesecond < -125)){
                        tempanglesecond += 360;
                    }
                }
                tempanglefirst += RotationOffset;
                tempanglesecond += RotationOffset;
                float rotationZ;
                rotationZ = (-(tempanglefirst + timenormalized*(tempanglesecond-tempanglefirst)));
                Vector3 rotationEuler;
                rotationEuler = transform.localEulerAngles;
                rotationEuler.z = rotationZ;
                var newRotationEuler = rotationEuler;
                transform.localEulerAngles = newRotationEuler;
            }
        }
    }

    /// <summary>
    /// Interpolated placed X for a fractional sample position, without moving the object or
    /// touching DemoObjectOffset; BakeType 1 gives 0.
    /// </summary>
    public virtual float GetMousePathXInterpolated(float TimeOffset){
    	bool trueValue = true;
        float returnval;
        if((MousePathScript)){
            if((MousePathScript.BakeType == 1)){
                return 0;
            }
            TimeOffset %= (MousePathScript.CoordCount*1.0f);
            float timenormalized;
            timenormalized = TimeOffset - Mathf.Floor(TimeOffset);
            int nextvar;
            // For non-negative positions this truncation equals the Floor + 1 used in
            // JumpToMousePathInterpolated.
            nextvar = (int)(TimeOffset + 1);
            if((nextvar >= MousePathScript.CoordCount)){
                nextvar = MousePathScript.CoordCount - 1;
            }
            if((OffsetPosition == trueValue)){
                tempfloat = (OffsetPositionPerpendicular * Mathf.Cos(((-90.0F + MousePathScript.CoordAngle[(int)TimeOffset]) * PI180)));
                tempfloat3 = (OffsetPositionParallel * Mathf.Cos(((MousePathScript.CoordAngle[(int)TimeOffset]) * PI180)));
                tempfloat = MousePathScript.CoordX[(int)TimeOffset] + tempfloat + tempfloat3;
                tempfloat2 = (OffsetPositionPerpendicular * Mathf.Cos(((-90.0F + MousePathScript.CoordAngle[nextvar]) * PI180)));
                tempfloat4 = (OffsetPositionParallel * Mathf.Cos(((MousePathScript.CoordAngle[nextvar]) * PI180)));
                tempfloat2 = MousePathScript.CoordX[nextvar] + tempfloat2 + tempfloat4;
                returnval = tempfloat + timenormalized*(tempfloat2-tempfloat);
            }
            else{
                returnval = MousePathScript.CoordX[(int)TimeOffset] + timenormalized*(MousePathScript.CoordX[nextvar]-MousePathScript.CoordX[(int)TimeOffset]);
            }
        }
        else{
            returnval = 0.0F;
        }
        return returnval;
    }

    /// <summary>
    /// Interpolated placed Y, built like GetMousePathXInterpolated from the negated stored Y and
    /// the sine offset terms.
    /// </summary>
    public virtual float GetMousePathYInterpolated(float TimeOffset){
    	bool trueValue = true;
        float returnval;
        if((MousePathScript)){
            if((MousePathScript.BakeType == 1)){
                return 0;
            }
            TimeOffset %= (MousePathScript.CoordCount*1.0f);
            float timenormalized;
            timenormalized = TimeOffset - Mathf.Floor(TimeOffset);
            int nextvar;
            nextvar = (int)(TimeOffset + 1);
            if((nextvar >= MousePathScript.CoordCount)){
                nextvar = MousePathScript.CoordCount - 1;
            }
            if((OffsetPosition == trueValue)){
                tempfloat2 = (OffsetPositionPerpendicular * Mathf.Sin(((-90.0F + MousePathScript.CoordAngle[(int)TimeOffset]) * PI180)));
                tempfloat4 = (OffsetPositionParallel * Mathf.Sin(((MousePathScript.CoordAngle[(int)TimeOffset]) * PI180)));
                tempfloat2 = -MousePathScript.CoordY[(int)TimeOffset] - tempfloat2 - tempfloat4;
                tempfloat = (OffsetPositionPerpendicular * Mathf.Sin(((-90.0F + MousePathScript.CoordAngle[nextvar]) * PI180)));
                tempfloat3 = (OffsetPositionParallel * Mathf.Sin(((MousePathScript.CoordAngle[nextvar]) * PI180)));
                tempfloat = -MousePathScript.CoordY[nextvar] - tempfloat - tempfloat3;
                returnval = tempfloat2 + timenormalized*(tempfloat-tempfloat2);
            }
            else{
                returnval = -MousePathScript.CoordY[(int)TimeOffset] + timenormalized*(-MousePathScript.CoordY[nextvar]+MousePathScript.CoordY[(int)TimeOffset]);
            }
        }
        else{
            returnval = 0.0F;
        }
        return returnval;
    }

    /// <summary>
    /// Interpolated z rotation. The angles are negated before the ±125 seam test, which works the
    /// same either way, and RotationOffset is subtracted after, giving -(blended angle +
    /// RotationOffset). Example: angles 170 and -170 become -170 and 170, then 190 and 170,
    /// blending to 180 at weight 0.5 before the offset.
    /// </summary>
    public virtual float GetMousePathAngleInterpolated(float TimeOffset){
        float returnval;
        if((MousePathScript)){
            if((MousePathScript.BakeType == 1)){
                return 0;
            }
            TimeOffset %= (MousePathScript.CoordCount*1.0f);
            float timenormalized;
            timenormalized = TimeOffset - Mathf.Floor(TimeOffset);
            int nextvar;
            nextvar = (int)(TimeOffset + 1);
            if((nextvar >= MousePathScript.CoordCount)){
                nextvar = MousePathScript.CoordCount - 1;
            }
            tempfloat = -MousePathScript.CoordAngle[(int)TimeOffset];
            tempfloat2 = -MousePathScript.CoordAngle[nextvar];
            if((tempfloat < -125 && tempfloat2 > 125)){
                tempfloat += 360;
            }
            else{
                if((tempfloat > 125 && tempfloat2 < -125)){
                    tempfloat2 += 360;
                }
            }
            tempfloat -= RotationOffset;
            tempfloat2 -= RotationOffset;
            returnval = tempfloat + timenormalized*(tempfloat2-tempfloat);
        }
        else{
            returnval = 0.0F;
        }
        return returnval;
    }

    /// <summary>
    /// Interpolated placed x, y and z rotation, returned as a boxed Vector3. For BakeType 1 it
    /// returns a boxed int 0, and casting that to Vector3 throws, so callers should check the type
    /// first.
    /// </summary>
    public virtual object GetMousePathSampleInterpolated(float TimeOffset){
    	bool trueValue = true;
        object returnval;
        if((MousePathScript)){
            if((MousePathScript.BakeType == 1)){
                return 0;
            }
            TimeOffset %= (MousePathScript.CoordCount*1.0f);
            float timenormalized;
            timenormalized = TimeOffset - Mathf.Floor(TimeOffset);
            int nextvar;
            nextvar = (int)(TimeOffset + 1);
            if((nextvar >= MousePathScript.CoordCount)){
                nextvar = MousePathScript.CoordCount - 1;
            }
            Vector3 tempnewCoord;
            tempnewCoord = new Vector3();
            if((OffsetPosition == trueValue)){
                tempfloat = (OffsetPositionPerpendicular * Mathf.Cos(((-90.0F + MousePathScript.CoordAngle[(int)TimeOffset]) * PI180)));
                tempfloat3 = (OffsetPositionParallel * Mathf.Cos(((MousePathScript.CoordAngle[(int)TimeOffset]) * PI180)));
                tempfloat = MousePathScript.CoordX[(int)TimeOffset] + tempfloat + tempfloat3;
                tempfloat2 = (OffsetPositionPerpendicular * Mathf.Cos(((-90.0F + MousePathScript.CoordAngle[nextvar]) * PI180)));
                tempfloat4 = (OffsetPositionParallel * Mathf.Cos(((MousePathScript.CoordAngle[nextvar]) * PI180)));
                tempfloat2 = MousePathScript.CoordX[nextvar] + tempfloat2 + tempfloat4;
                tempnewCoord.x = tempfloat + timenormalized*(tempfloat2-tempfloat);
                tempfloat2 = (OffsetPositionPerpendicular * Mathf.Sin(((-90.0F + MousePathScript.CoordAngle[(int)TimeOffset]) * PI180)));
                tempfloat4 = (OffsetPositionParallel * Mathf.Sin(((MousePathScript.CoordAngle[(int)TimeOffset]) * PI180)));
                tempfloat2 = -MousePathScript.CoordY[(int)TimeOffset] - tempfloat2 - tempfloat4;
                tempfloat = (OffsetPositionPerpendicular * Mathf.Sin(((-90.0F + MousePathScript.CoordAngle[nextvar]) * PI180)));
                tempfloat3 = (OffsetPositionParallel * Mathf.Sin(((MousePathScript.CoordAngle[nextvar]) * PI180)));
                tempfloat = -MousePathScript.CoordY[nextvar] - tempfloat - tempfloat3;
                tempnewCoord.y = tempfloat2 + timenormalized*(tempfloat-tempfloat2);
            }
            else{
                tempnewCoord.x = MousePathScript.CoordX[(int)TimeOffset] + timenormalized*(MousePathScript.CoordX[nextvar]-MousePathScript.CoordX[(int)TimeOffset]);
                tempnewCoord.y = -MousePathScript.CoordY[(int)TimeOffset] + timenormalized*(-MousePathScript.CoordY[nextvar]+MousePathScript.CoordY[(int)TimeOffset]);
            }
            // The angle is blended with the same seam handling as GetMousePathAngleInterpolated.
            tempfloat = -MousePathScript.CoordAngle[(int)TimeOffset];
            tempfloat2 = -MousePathScript.CoordAngle[nextvar];
            if((tempfloat < -125 && tempfloat2 > 125)){
                tempfloat += 360;
            }
            else{
                if((tempfloat > 125 && tempfloat2 < -125)){
                    tempfloat2 += 360;
                }
            }
            tempfloat -= RotationOffset;
            tempfloat2 -= RotationOffset;
            tempnewCoord.z = tempfloat + timenormalized*(tempfloat2-tempfloat);
            returnval = tempnewCoord;
        }
        else{
            returnval = new Vector3(0.0F, 0.0F, 0.0F);
        }
        return returnval;
    }

    /// <summary>
    /// Interpolated raw stored values, with Y not negated and no RotationOffset. A boxed int 0
    /// comes back both for BakeType 1 and when no MousePath was found, instead of a Vector3.
    /// </summary>
    public virtual object GetMousePathDataInterpolated(float TimeOffset){
    	object returnval;
        if((MousePathScript)){
            if((MousePathScript.BakeType == 1)){
                return 0;
            }
            TimeOffset %= (MousePathScript.CoordCount*1.0f);
            float timenormalized;
            timenormalized = TimeOffset - Mathf.Floor(TimeOffset);
            int nextvar;
            nextvar = (int)(TimeOffset + 1);
            if((nextvar >= MousePathScript.CoordCount)){
                nextvar = MousePathScript.CoordCount - 1;
            }
            tempfloat = MousePathScript.CoordAngle[(int)TimeOffset];
            tempfloat2 = MousePathScript.CoordAngle[nextvar];
            if((tempfloat < -125 && tempfloat2 > 125)){
                tempfloat += 360;
            }
            else{
                if((tempfloat > 125 && tempfloat2 < -125)){
                    tempfloat2 += 360;
                }
            }
            returnval = new Vector3(MousePathScript.CoordX[(int)TimeOffset] + timenormalized*(MousePathScript.CoordX[nextvar]-MousePathScript.CoordX[(int)TimeOffset]), MousePathScript.CoordY[(int)TimeOffset] + timenormalized*(MousePathScript.CoordY[nextvar]-MousePathScript.CoordY[(int)TimeOffset]), tempfloat + timenormalized*(tempfloat2-tempfloat));
        }
        else{
            returnval = 0;
        }
        return returnval;
    }

    /// <summary>
    /// Restores the AnimateSamples value saved when playback was armed.
    /// </summary>
    public virtual void CleanSharedMousePath(){
    	AnimateSamples = RuntimeAnimatePathTemp;
    }

    /// <summary>
    /// Sets the current sample, clamped into range, and restarts playback. Example: CoordCount 10
    /// turns -3 into 0 and 15 into 9. MousePathScript is read without a check, so call it only
    /// after initialization found the component; the delay counter is not reset.
    /// </summary>
    public virtual void SharedMousePathGoto(int Index){
    	DemoObjectOffset = Mathf.Min(Mathf.Max(0, Index) , MousePathScript.CoordCount-1);
        DemoObjectOffsetFloat = (float)DemoObjectOffset;
        RuntimeAnimateTemp = true;
    }

    /// <summary>
    /// Stops stepping without losing the position; Update skips everything while the flag is off.
    /// </summary>
    public virtual void SharedMousePathPause(){
    	RuntimeAnimateTemp = false;
    }

    /// <summary>
    /// Continues from the current index and delay counter.
    /// </summary>
    public virtual void SharedMousePathResume(){
    	RuntimeAnimateTemp = true;
    }

    /// <summary>
    /// Wrapper kept overridable, used at start to make sure this object is active.
    /// </summary>
    public virtual void ChangeActive(GameObject Obj, bool State){
    	Obj.SetActive(State);
    }

    public virtual void Main(){
    }

}
