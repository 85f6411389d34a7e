/*
 * Builds a list of motion, camera and record actions that scan a product code, then hands the list
 * to ExecuteActionList to run in order. Both ExcuteActions overloads derive target points from
 * Ph3Param, enable the axes matched by CheckZAxis and set camera parameters. Under _mtx they pick
 * a cancellation source, then either move the grab axes to 0 (when tipState equals HDIsTip_all) or
 * handle each tip selected by the tipState bits. The decode step calls DecodeProductCode, which
 * returns the decoded ScanRecord through a ref to a captured local and fills the
 * DensityCheckRecord in memory; a later step copies the outcome into that record and saves it.
 * Closures share the locals sr, msretdist and sacnai, so a value set by one action is read by the
 * actions after it.
 */
using DriverLibrary;
using System.Diagnostics;
using System;
using System.Collections.Generic;
using DataRWDalDrive.Records;
using DataRWDalDrive.DalDrivers;
using DriverLibrary.Device.BarcodeIO;
using DriverLibrary.Device.ZMotionIO;
using DriverLibrary.ParameterManager;
using System.Linq;
using DriverManager.DriveDeal;
using System.Threading;

namespace DriverLib.Engine
{
    public partial class MachineX3 : MachineBase
    {
        #region Actions  TiansuoGun
        int sourceTipId = 4;
        /// <summary>
        /// TipId that checkFirst1000 compares against; in the per-tip loop, the tip with this id
        /// gets an ActAxisMove computed by ZAxisResetD instead of an absolute move to 0.
        /// </summary>
        int first1000TipId = 1;
        /// <summary>
        /// Builds the scan sequence without a bCandoscan gate, so every motion and camera step is
        /// always added, and pos2 and pos4 are derived as well. The recorded code is taken from
        /// INNERBARCODE as returned, without mapping null or "-1" to empty. Nothing runs until
        /// ExecuteActionList at the end; until then every lambda only captures locals.
        /// </summary>
        public override void ExcuteActions()
        {
            List<ActionBase> actionList = new List<ActionBase>();
            // These start empty and are replaced further down once tipBasezPos is known. The
            // GetSourcePath lambdas capture the variables, not their current values, so a call
            // made after that assignment sees the new points.
            Point3D pos1 = new Point3D();
            Point3D pos2 = new Point3D();
            Point3D pos3 = new Point3D();
            Point3D pos4 = new Point3D();

            // The as cast yields null when Ph3Param is another parameter type, and the next line
            // then throws NullReferenceException, so this method requires a DispenseMParamSH.
            var dspmParam = Ph3Param as DispenseMParamSH;

            float yChannelGap = dspmParam.yChannelGapVal;
            // Both arrays are indexed by channel number minus one further down, so entry 0 belongs
            // to channel 1.
            string[] axisChoiceChannelY = _hotelAxisSet.AxisChoiceChannelS as string[];
            string[] axisChoiceChannelZ = _hotelAxisSet.AxisChoiceChannelZ as string[];

            // Each GetSourcePath passes its base point, the channel and the configured Y channel
            // gap to GetCorrectedChannelPos and returns the result cast to Point3D.
            Func<int, Point3D> GetSourcePath1 = (channelId) =>
            {
                Point3D point = _tipsComp.GetCorrectedChannelPos(channelId, pos1, dspmParam.yChannelGapVal) as Point3D;
                return point;
            };

            Func<int, Point3D> GetSourcePath2 = (channelId) =>
            {
                Point3D point = _tipsComp.GetCorrectedChannelPos(channelId, pos2, dspmParam.yChannelGapVal) as Point3D;
                return point;
            };

            Func<int, Point3D> GetSourcePath3 = (channelId) =>
            {
                Point3D point = _tipsComp.GetCorrectedChannelPos(channelId, pos3, dspmParam.yChannelGapVal) as Point3D;
                return point;
            };

            Func<int, Point3D> GetSourcePath4 = (channelId) =>
            {
                Point3D point = _tipsComp.GetCorrectedChannelPos(channelId, pos4, dspmParam.yChannelGapVal) as Point3D;
                return point;
            };

            // Maps a 1-based channel to the axis named at axisChoiceChannelZ[channelId - 1]. First
            // throws InvalidOperationException when no axis in _tipsComp.Axes has that name, and
            // channel 0 throws IndexOutOfRangeException.
            Func<int, HXAxis> GetAxisByChannelId = (channelId) =>
            {
                return _tipsComp.Axes.First(e => e.Name == axisChoiceChannelZ[channelId - 1]);
            };

            // Takes the last decimal digit of AxisId as a 1-based channel: AxisId 23 gives 23 % 10
            // - 1 = 2, the third entry. An id ending in 0 gives index -1 and throws.
            Func<HXAxis, string> GetChannelByAxis = (axis) =>
            {
                return axisChoiceChannelY[axis.AxisId % 10 - 1];
            };

            Func<HXAxis, bool> CheckGrabRotateAxis = (axis) =>
            {
                return axis.Name == _hotelAxisSet.AxisGrabRotate;
            };

            Func<HXAxis, bool> CheckGrabUDAxis = (axis) =>
            {
                return axis.Name == _hotelAxisSet.AxisGrabUD;
            };

            Func<HXAxis, bool> CheckGrabFBAxis = (axis) =>
            {
                return axis.Name == _hotelAxisSet.AxisGrabFB;
            };

            Func<HXAxis, bool> CheckGrabAxis = (axis) =>
            {
                return axis.Name == _hotelAxisSet.AxisGrab;
            };

            // Matches the axis whose name equals the second entry of axisChoiceChannelY; this is
            // the filter behind both enable masks below.
            Func<HXAxis, bool> CheckZAxis = (axis) =>
            {
                return axis.Name == axisChoiceChannelY[2 - 1];
            };

            // Resolves the tip type to an HXTip, turns its TipId through UnitDigit into a 1-based
            // channel, takes the Z axis name at that channel, finds the axis of that type, and
            // returns its CurPos. That value feeds the Z of every target point.
            Func<string, float> GetTipBasezPos = (tipType) =>
            {
                return _tipsComp.GetAxisByType(axisChoiceChannelZ[UtilityHelper.UnitDigit(_tipsComp.GetTipByType(tipType).TipId) - 1]).CurPos;
            };

            // Only returns the difference and changes nothing: 120 with Z_Rest_Pos 20 returns 100.
            Func<float, float> ZAxisReset = (bottonzpos) =>
            {
                return bottonzpos  - Z_Rest_Pos;
            };

            Func<float, float> ZOffset = (offset) =>
            {
                return offset + dspmParam.mixAspirateDistance;
            };

            Func<float, float> ZOffsetDispense = (offset) =>
            {
                return offset + dspmParam.mixDispenseDistance;
            };

            // Unlike ZAxisReset, this writes back. The axis at list position tipId - 1 (found by
            // position, not by name) has Z_Rest_Pos subtracted from its CurPos, and the new value
            // is returned. With CurPos 50 and Z_Rest_Pos 10 it stores and returns 40, and each
            // further call lowers it again.
            Func<int, float> ZAxisResetD = (tipId) =>
            {
                _tipsComp.Axes[(tipId - 1)].CurPos = _tipsComp.Axes[(tipId - 1)].CurPos - Z_Rest_Pos;
                return _tipsComp.Axes[(tipId - 1)].CurPos;
            };

            Func<HXTip, bool> checkFirst1000 = (tip) =>
            {
                return tip.TipId == first1000TipId;
            };

            float basezAxisVal = dspmParam.basezAxisVal;
            string basezAxisIdx = dspmParam.basezAxisIdx;
            // basezAxisIdx is passed as a tip type to GetTipBasezPos; the assertion only acts in
            // Debug builds.
            Debug.Assert(basezAxisIdx!="");
            float tipBasezPos = GetTipBasezPos(basezAxisIdx);
            // Each target keeps the configured X and Y and adds tipBasezPos to Z. For example,
            // pos200.Z 20, tipBasezPos 5 and zOffsetChoice200 3 give pos1.Z = 28.
            pos2 = new Point3D(dspmParam.pos200.X, dspmParam.pos200.Y, dspmParam.pos200.Z + tipBasezPos-170);
            pos1 = new Point3D(dspmParam.pos200.X, dspmParam.pos200.Y, dspmParam.pos200.Z + tipBasezPos + dspmParam.zOffsetChoice200);
            pos3 = new Point3D(dspmParam.pos1000.X, dspmParam.pos1000.Y, dspmParam.pos1000.Z + tipBasezPos + dspmParam.zOffsetChoice1000);
            pos4 = new Point3D(dspmParam.pos1000.X, dspmParam.pos1000.Y, dspmParam.pos1000.Z + tipBasezPos - 130);

            ScanRecord sr = null;
            float msretdist = 0.0f;

            // dcr may be null when no record matches dataId; every later use of it checks for
            // that.
            DensityCheckRecord dcr = DataRWDalDrive.DalDrivers.DensityCheckDal.Instance.Get(dspmParam.dataId);

            // With dcr null, dcr?.CheckCalAlg is null and compares unequal, so the flag is false
            // and no extra wait or time lapse is taken.
            bool bCheckCheckSumCal = (dcr?.CheckCalAlg == ((int)CheckCalAlgType.CheckSum)) ? true : false;

            // Each matched axis contributes one bit, 1L shifted by the UnitDigit of its AxisId,
            // and Sum adds them. If UnitDigit yields 2 the mask is 4; with no matching axis the
            // mask is 0.
            ActEnableAxis axisActEnableAxisZRest = XMotionManager.actEnableAxisEx(_tipsComp.Axes
                .Where((e) => CheckZAxis(e))
                .Select((e) => 1L << UtilityHelper.UnitDigit(e.AxisId)).Sum(),
                            _tipsComp);
            actionList.Add(axisActEnableAxisZRest);

            // Same axes, with the bits moved into the upper 32 bits of the long: the 4 from above
            // becomes 4 << 32 = 17179869184.
            ActEnableAxis axisActEnableAxisZRest2 = XMotionManager.actEnableAxisEx(_tipsComp.Axes
                .Where((e) => CheckZAxis(e))
                .Select((e) => (1L << UtilityHelper.UnitDigit(e.AxisId)) << 32).Sum(),
                            _tipsComp);
            actionList.Add(axisActEnableAxisZRest2);

            // Passes detectTime to the camera ahead of the scan; the other arguments are fixed at
            // 0.
            ActProcess actSetCamParam = new ActProcess(() =>
            {
                int detectTime = dspmParam.detectTime;
                ProductBarcodeDAL.Instance.SetCameraParam(0, 0, 0, detectTime, 0);
            });
            actionList.Add(actSetCamParam);

            // Only building the list happens under _mtx; ExecuteActionList runs after the lock is
            // released. The lock therefore covers choosing the cancellation source and assembling
            // the scan steps, not their execution.
            lock (_mtx)
            {
                // The all-tips scan and the per-tip scan each watch their own cancellation source,
                // so cancelling one kind of scan does not stop the other.
                var cancellationSource = (dspmParam.tipState == XMotionConfig.HDIsTip_all) ? _cancellationScanTipSource : _cancellationScanSource;

                var cancellationToken = cancellationSource.Token;

                // Runs at execution time, and a requested cancellation returns RequestCancel. A
                // pending interrupt flag is cleared before HandleInterruptCammand is called, so
                // one interrupt is handled once; the step then also returns RequestCancel.
                ActCheckCancel actCheckCancel = new ActCheckCancel(() =>
                {
                    if (cancellationToken.IsCancellationRequested)
                        return ErrCode.RequestCancel;

                    if (IsInterrupting)
                    {
                        IsInterrupting = false;
                        HandleInterruptCammand(cancellationSource.Token);
                        return ErrCode.RequestCancel;
                    }

                    return ErrCode.Success;
                });
                actionList.Add(actCheckCancel);

                // With every tip selected, each of the four grab axes moves absolutely to 0.0 with
                // its own MaxSpeed and Acc2. An axis whose configured name matches nothing is
                // skipped, because its query is empty.
                if ((dspmParam.tipState == XMotionConfig.HDIsTip_all))
                {
                    IEnumerable<HXAxis> grabRotateAxis = _tipsComp.Axes.Where(e => CheckGrabRotateAxis(e));
                    if (grabRotateAxis.Count() > 0)
                    {
                        ActAxisAbsMove actAxisAbsMove = new ActAxisAbsMove(grabRotateAxis.First().AxisId, 0.0, 10, grabRotateAxis.First().MaxSpeed, grabRotateAxis.First().Acc2, targetAccuracy);
                        actionList.Add(actAxisAbsMove);
                    }
                    IEnumerable<HXAxis> grabUDAxis = _tipsComp.Axes.Where(e => CheckGrabUDAxis(e));
                    if (grabUDAxis.Count() > 0)
                    {
                        ActAxisAbsMove actAxisAbsMove = new ActAxisAbsMove(grabUDAxis.First().AxisId, 0.0, 10, grabUDAxis.First().MaxSpeed, grabUDAxis.First().Acc2, targetAccuracy);
                        actionList.Add(actAxisAbsMove);
                    }
                    IEnumerable<HXAxis> grabFBAxis = _tipsComp.Axes.Where(e => CheckGrabFBAxis(e));
                    if (grabFBAxis.Count() > 0)
                    {
                        ActAxisAbsMove actAxisAbsMove = new ActAxisAbsMove(grabFBAxis.First().AxisId, 0.0, 10, grabFBAxis.First().MaxSpeed, grabFBAxis.First().Acc2, targetAccuracy);
                        actionList.Add(actAxisAbsMove);
                    }
                    IEnumerable<HXAxis> grabAxis = _tipsComp.Axes.Where(e => CheckGrabAxis(e));
                    if (grabAxis.Count() > 0)
                    {
                        ActAxisAbsMove actAxisAbsMove = new ActAxisAbsMove(grabAxis.First().AxisId, 0.0, 10, grabAxis.First().MaxSpeed, grabAxis.First().Acc2, targetAccuracy);
                        actionList.Add(actAxisAbsMove);
                    }
                }
                else
                {
                    // Bits 0 to 3 of tipState select tips 1 to 4. tipState 5 (binary 0101) handles
                    // tips 1 and 3 and skips 2 and 4.
                    for (int i = 0; i < 4; i++)
                    {
                        int tipId = i + 1;
                        bool tipMask = (dspmParam.tipState & (1 << i)) != 0;
                        if (tipMask)
                        {
                            // GetTipByType receives the int tip id here, whereas GetTipBasezPos
                            // passes it a string type.
                            bool isFirst1000Tip = checkFirst1000(_tipsComp.GetTipByType(tipId));
                            // The log text, CurPos included, is composed now while the list is
                            // built, so it shows the position read at that moment.
                            ActSendLog actLog2 = new ActSendLog("XMAxis ID - " + GetAxisByChannelId(tipId).AxisId + ": " + GetAxisByChannelId(tipId).CurPos);
                            actionList.Add(actLog2);

                            Point3D pos0 = GetAxisByChannelId(1).GrabPoint;

                            // ZAxisResetD is called now, not when the move runs. The stored CurPos
                            // of axis tipId - 1 is lowered by Z_Rest_Pos while the list is built,
                            // and that value is the one given to ActAxisMove.
                            if (isFirst1000Tip)
                            {
                                ActAxisMove actAxisAbsMove = new ActAxisMove(GetAxisByChannelId(tipId).AxisId, ZAxisResetD(tipId), 10);
                                actionList.Add(actAxisAbsMove);
                            }
                            else
                            {
                                // Other selected tips move their Z axis absolutely to 0.0 and log
                                // again; the second log also reads CurPos while the list is built,
                                // not after the move.
                                Point3D pos = GetSourcePath3(tipId);
                                ActAxisAbsMove actAxisAbsMove = new ActAxisAbsMove(GetAxisByChannelId(tipId).AxisId, 0.0, 10, GetAxisByChannelId(tipId).MaxSpeed, GetAxisByChannelId(tipId).Acc2, targetAccuracy);
                                actionList.Add(actAxisAbsMove);
                                ActSendLog actLog3 = new ActSendLog("XMAxis ID - " + GetAxisByChannelId(tipId).AxisId + ": " + GetAxisByChannelId(tipId).CurPos);
                                actionList.Add(actLog3);
                            }
                        }
                    }
                }
                {
                    // Per-tip scans first position the camera at QRProductionInfoEx.checkLevel.
                    // Any nonzero detectTime also sets the camera frame to 50 before the trigger
                    // step sets it again.
                    ActProcess actMoveCamera = new ActProcess(() =>
                    {
                        if (dspmParam.tipState != XMotionConfig.HDIsTip_all)
                            ProductBarcodeDAL.Instance.MoveCamera(QRProductionInfoEx.checkLevel);

                        if (dspmParam.detectTime != 0)
                            ProductBarcodeDAL.Instance.SetupCameraFrame(50);
                    });

                    actionList.Add(actMoveCamera);
                }

                // ScanUtil.Update is called while the list is built, before any step that reads
                // ScanUtil.GetTimeLapse into msretdist.
                var mstesttime = ScanUtil.Update();
                // The all-tips trigger turns the light on, sets the frame to detectTime and waits
                // detectTime milliseconds. With the checksum algorithm it waits another 100 ms and
                // stores the time lapse in msretdist, and only then turns the light off. With
                // detectTime 200 the light stays on for about 200 ms, or 300 ms with the checksum.
                if (dspmParam.tipState == XMotionConfig.HDIsTip_all)
                {
                    ActProcess actTrigCamera = new ActProcess(() =>
                    {
                        ProductBarcodeDAL.Instance.lightEnable(0, 1);
                        int frameDelay = dspmParam.detectTime;
                        ProductBarcodeDAL.Instance.SetupCameraFrame(frameDelay);
                        Thread.Sleep(frameDelay);
                        if (bCheckCheckSumCal)
                        {
                            Thread.Sleep(100);
                            msretdist = ScanUtil.GetTimeLapse();
                        }
                        ProductBarcodeDAL.Instance.lightEnable(0, 0);
                    });
                    actionList.Add(actTrigCamera);
                }
                else
                {
                    // Per-tip scans trigger through the soft digital input XDI23 on _dipcomp
                    // instead of the light and frame calls.
                    ActSetSoftDi pactSetSoftDi23 = new ActSetSoftDi(_dipcomp, "XDI23", true);
                    actionList.Add(pactSetSoftDi23);
                    ActSendLog actLog2 = new ActSendLog("[动作:SetSoftDi23]");
                    actionList.Add(actLog2);
                    if (bCheckCheckSumCal)
                    {
                        Thread.Sleep(100);
                        msretdist = ScanUtil.GetTimeLapse();
                    }
                }

                // scanItemRes gathers the result of the scan test item; later steps ask it for a
                // not-tested result, set it to Untested and hand it to the update action.
                DetectItemResult scanItemRes = new DetectItemResult(EnumTestItem.ProductScan, dspmParam.tipType);
                // This block and the next share one condition: function test on and DeviceType 0.
                if (dspmParam.doFunctionTest && 0 == SystemBasicParamManager.Instance.DeviceType )
                {
                    ActClearErrCode actScanBarcordRet = new ActClearErrCode();
                    actionList.Add(actScanBarcordRet);
                }

                if (dspmParam.doFunctionTest && 0 == SystemBasicParamManager.Instance.DeviceType )
                {
                    // Runs at execution time and copies whatever msretdist holds at that point
                    // into dcr.
                    ActProcess actInitRecordData = new ActProcess(() =>
                    {
                        if (dcr != null)
                        {
                            dcr.ScanRetDist = msretdist;
                        }
                    });
                    actionList.Add(actInitRecordData);
                }

                // The decode step reads the code the reader holds and decodes it into sr, as in the
                // bool overload.
                ActRetryExecWithStatus actProductScanTestWithCode = new ActRetryExecWithStatus(1, new ActSeq()
                {
                    new ActProcess(async () =>
                    {
                    }
                    ),

                    new ActProcess(async () =>
                    {
                        // sr is a captured local, so the ref makes the decoded record visible to
                        // recordScanResultInfo. msretdist is passed by value as it stands when
                        // this step runs.
                        return DecodeProductCode(dcr, msretdist, ref sr);
                    }
                        ),

                     new ActProcess(async () =>
                    {
                      
                        return ErrCode.Success;
                    }
                    ),  
                });
                // A retry-with-status of one is wrapped in a retry of one. The same
                // actProductScanTest instance is added here and is also the first step of
                // recordScanResultInfo, so whenever that sequence runs, the scan is attempted
                // again before the code is read.
                ActRetryExec actProductScanTest = new ActRetryExec(actProductScanTestWithCode, 1);
                actionList.Add(actProductScanTest);

                var sacnai = new ScanActionInfo();

                ActSeq recordScanResultInfo = new ActSeq()
                {
                    actProductScanTest,
                    new ActProcess(()=>{
                        // INNERBARCODE is stored as read, including null or "-1", unlike the bool
                        // overload and DecodeProductCode, which map both to empty.
                        var code = ProductBarcodeDAL.Instance.INNERBARCODE;
                        sacnai.code = code;
                        sacnai.sr = sr;
                        sacnai.msretdist = msretdist;

                        // errCode is whatever NotTestedResult returns, and it is this step's
                        // result whether or not dcr exists.
                        var errCode = scanItemRes.NotTestedResult("");

                        if (dcr == null)
                        {
                            return errCode;
                        }

                        // Marks the record as failed, in memory, with a one-second span.
                        // combineCodeSucc, added later in the list, overwrites these fields and
                        // sets Result to true before saving.
                        dcr.StartTime=DateTime.Now;
                        dcr.EndTime=DateTime.Now.AddSeconds(1);
                        dcr.Result=false;
                        dcr.UpdateTime=DateTime.Now;
                        dcr.Code = sacnai.code;
                        
                        return errCode;
                    })
                };

                // recordScanResultInfo is conditioned on doFunctionTest; without it, sacnai keeps
                // the fields a new ScanActionInfo has.
                ActIf actIfRecordData = new ActIf(() => { return dspmParam.doFunctionTest; }, recordScanResultInfo);
                actionList.Add(actIfRecordData);

                // sacnai.sr is filled only inside recordScanResultInfo. This step copies its
                // fields only when that sequence has stored a decoded record.
                var combineCodeSucc = new ActProcess(() =>
                {
                    // Without a record there is nothing to save, and the step reports Success.
                    if (dcr == null)
                    {
                        return ErrCode.Success;
                    }

                    // Every verification flag is cleared and Result is set to true, whatever
                    // DecodeProductCode returned earlier.
                    dcr.StartTime=DateTime.Now;
                    dcr.EndTime=DateTime.Now.AddSeconds(1);
                    dcr.IsCustomerSpec = false;
                    dcr.IsVerificationOne4 = false;
                    dcr.IsVerificationOne5 = false;
                    dcr.IsVerificationTwo4 = false;
                    dcr.IsVerificationTwo5 = false;
                    dcr.IsVerificationThree0 = false;
                    dcr.IsVerificationThree55 = false;
                    dcr.IsVerificationFour = false;
                    dcr.IsVerificationFive4 = false;
                    dcr.IsVerificationFive5 = false;
                    dcr.IsVerificationSix5 = false;
                    dcr.IsVerificationSeven4 = false;
                    dcr.IsVerificationSeven5 = false;
                    dcr.IsVerificationEight5 = false;
                    dcr.Result = true;
                    dcr.UpdateTime = DateTime.Now;
                    dcr.ScanRetDist = msretdist;
                   
                    if (sacnai.sr != null)
                    {
                        dcr.BoxSN = sacnai.sr.BoxSN;
                        dcr.ProductSN = sacnai.sr.ProductSN;
                        dcr.TipType = sacnai.sr.TipType;
                        dcr.TipSN = sacnai.sr.TipSN;
                        dcr.Check = sacnai.sr.Check;
                    }
                    // Code is taken from sacnai whether or not sr was stored, so when
                    // recordScanResultInfo has not run, it is whatever a new ScanActionInfo holds.
                    dcr.Code = sacnai.code;

                    // Every change that earlier steps made to dcr reaches storage only through
                    // this call; DecodeProductCode and recordScanResultInfo change it in memory
                    // only.
                    DataRWDalDrive.DalDrivers.DensityCheckDal.Instance.SaveOrUpdate(dcr);

                    // The test item is left as Untested, independent of the decode outcome.
                    scanItemRes.TestStatus = DataRWDalDrive.Records.ToolTestStatus.Untested;

                    return ErrCode.Success;
                });
                actionList.Add(combineCodeSucc);

                if (dspmParam.doFunctionTest)
                {
                    // With the function test on, a TypeFailSN result is posted for stage
                    // ProductScanTest. The description places an empty code between its quotes,
                    // and Code is empty too.
                    ActProductScanTestUpdate actScanUpdateTestResult = new ActProductScanTestUpdate(scanItemRes)
                    {
                        Result = ToolBarCodeResult.TypeFailSN,
                        Stage = "ProductScanTest",
                        Description = "条码\"" + "" + "\"不合法，扫描失败",
                        Code = ""
                    };
                    actionList.Add(actScanUpdateTestResult);
                }
            }

            // Runs the assembled actions in list order after _mtx has been released.
            ExecuteActionList(actionList);
        }
        #endregion
        #region Actions  moGun

        /// <summary>
        /// Same sequence as the override, gated by bCandoscan. When it is false, the grab moves,
        /// per-tip logs, camera positioning, XMotion output and trigger are left out. What remains
        /// is enabling the axes, the camera parameters, the cancel check, the decode and the record
        /// steps. A call with no argument binds to the parameterless override, so this body runs
        /// only when a bool is passed.
        /// </summary>
        public virtual void ExcuteActions(bool bCandoscan = true)
        {
            List<ActionBase> actionList = new List<ActionBase>();
            Point3D pos1 = new Point3D();
            Point3D pos2 = new Point3D();
            Point3D pos3 = new Point3D();
            Point3D pos4 = new Point3D();

            var dspmParam = Ph3Param as DispenseMParamSH;

            float yChannelGap = dspmParam.yChannelGapVal;
            string[] axisChoiceChannelY = _hotelAxisSet.AxisChoiceChannelS as string[];
            string[] axisChoiceChannelZ = _hotelAxisSet.AxisChoiceChannelZ as string[];

            // As in the override, each GetSourcePath reads its captured pos variable at call time,
            // not when the lambda is created.
            Func<int, Point3D> GetSourcePath1 = (channelId) =>
            {
                Point3D point = _tipsComp.GetCorrectedChannelPos(channelId, pos1, dspmParam.yChannelGapVal) as Point3D;
                return point;
            };

            Func<int, Point3D> GetSourcePath2 = (channelId) =>
            {
                Point3D point = _tipsComp.GetCorrectedChannelPos(channelId, pos2, dspmParam.yChannelGapVal) as Point3D;
                return point;
            };

            Func<int, Point3D> GetSourcePath3 = (channelId) =>
            {
                Point3D point = _tipsComp.GetCorrectedChannelPos(channelId, pos3, dspmParam.yChannelGapVal) as Point3D;
                return point;
            };

            Func<int, Point3D> GetSourcePath4 = (channelId) =>
            {
                Point3D point = _tipsComp.GetCorrectedChannelPos(channelId, pos4, dspmParam.yChannelGapVal) as Point3D;
                return point;
            };

            // Same 1-based lookups as the override: channel n uses entry n - 1, and a name that
            // matches no axis makes First throw.
            Func<int, HXAxis> GetAxisByChannelId = (channelId) =>
            {
                return _tipsComp.Axes.First(e => e.Name == axisChoiceChannelZ[channelId - 1]);
            };

            Func<HXAxis, string> GetChannelByAxis = (axis) =>
            {
                return axisChoiceChannelY[axis.AxisId % 10 - 1];
            };

            Func<HXAxis, bool> CheckGrabRotateAxis = (axis) =>
            {
                return axis.Name == _hotelAxisSet.AxisGrabRotate;
            };

            Func<HXAxis, bool> CheckGrabUDAxis = (axis) =>
            {
                return axis.Name == _hotelAxisSet.AxisGrabUD;
            };

            Func<HXAxis, bool> CheckGrabFBAxis = (axis) =>
            {
                return axis.Name == _hotelAxisSet.AxisGrabFB;
            };

            Func<HXAxis, bool> CheckGrabAxis = (axis) =>
            {
                return axis.Name == _hotelAxisSet.AxisGrab;
            };

            Func<HXAxis, bool> CheckZAxis = (axis) =>
            {
                return axis.Name == axisChoiceChannelY[2 - 1];
            };

            Func<string, float> GetTipBasezPos = (tipType) =>
            {
                return _tipsComp.GetAxisByType(axisChoiceChannelZ[UtilityHelper.UnitDigit(_tipsComp.GetTipByType(tipType).TipId) - 1]).CurPos;
            };

            Func<float, float> ZAxisReset = (bottonzpos) =>
            {
                return bottonzpos  - Z_Rest_Pos;
            };

            Func<float, float> ZOffset = (offset) =>
            {
                return offset + dspmParam.mixAspirateDistance;
            };

            Func<float, float> ZOffsetDispense = (offset) =>
            {
                return offset + dspmParam.mixDispenseDistance;
            };

            Func<int, float> ZAxisResetD = (tipId) =>
            {
                _tipsComp.Axes[(tipId - 1)].CurPos = _tipsComp.Axes[(tipId - 1)].CurPos - Z_Rest_Pos;
                return _tipsComp.Axes[(tipId - 1)].CurPos;
            };

            Func<HXTip, bool> checkFirst1000 = (tip) =>
            {
                return tip.TipId == first1000TipId;
            };

            float basezAxisVal = dspmParam.basezAxisVal;           
            string basezAxisIdx = dspmParam.basezAxisIdx;
            Debug.Assert(basezAxisIdx!="");
            // tipBasezPos is the current position of the Z axis tied to tip type basezAxisIdx and
            // is added to both targets below; only pos1 and pos3 are derived in this overload.
            float tipBasezPos = GetTipBasezPos(basezAxisIdx);
            pos1 = new Point3D(dspmParam.pos200.X, dspmParam.pos200.Y, dspmParam.pos200.Z + tipBasezPos + dspmParam.zOffsetChoice200);
            pos3 = new Point3D(dspmParam.pos1000.X, dspmParam.pos1000.Y, dspmParam.pos1000.Z + tipBasezPos + dspmParam.zOffsetChoice1000);

            ScanRecord sr = null;
            float msretdist = 0.0f;

            DensityCheckRecord dcr = DataRWDalDrive.DalDrivers.DensityCheckDal.Instance.Get(dspmParam.dataId);

            // False when dcr is null or uses another algorithm; then the extra 100 ms wait is
            // skipped and msretdist stays 0.
            bool bCheckCheckSumCal = (dcr?.CheckCalAlg == ((int)CheckCalAlgType.CheckSum)) ? true : false;

            ActEnableAxis axisActEnableAxisZRest = XMotionManager.actEnableAxisEx(_tipsComp.Axes
                .Where((e) => CheckZAxis(e))
                .Select((e) => 1L << UtilityHelper.UnitDigit(e.AxisId)).Sum(),
                            _tipsComp);
            actionList.Add(axisActEnableAxisZRest);

            // Upper-half mask of the same axes: bit b becomes bit b + 32.
            ActEnableAxis axisActEnableAxisZRest2 = XMotionManager.actEnableAxisEx(_tipsComp.Axes
                .Where((e) => CheckZAxis(e))
                .Select((e) => (1L << UtilityHelper.UnitDigit(e.AxisId)) << 32).Sum(),
                            _tipsComp);
            actionList.Add(axisActEnableAxisZRest2);

            ActProcess actSetCamParam = new ActProcess(() =>
            {
                int detectTime = dspmParam.detectTime;
                ProductBarcodeDAL.Instance.SetCameraParam(0, 0, 0, detectTime, 0);
            });
            actionList.Add(actSetCamParam);

            lock (_mtx)
            {
                // Separate sources for all-tips and per-tip scans, chosen under _mtx as in the
                // override.
                var cancellationSource = (dspmParam.tipState == XMotionConfig.HDIsTip_all) ? _cancellationScanTipSource : _cancellationScanSource;

                var cancellationToken = cancellationSource.Token;

                // Cancellation returns RequestCancel. An interrupt clears IsInterrupting, calls
                // HandleInterruptCammand, and also returns RequestCancel.
                ActCheckCancel actCheckCancel = new ActCheckCancel(() =>
                {
                    if (cancellationToken.IsCancellationRequested)
                        return ErrCode.RequestCancel;

                    if (IsInterrupting)
                    {
                        IsInterrupting = false;
                        HandleInterruptCammand(cancellationSource.Token);
                        return ErrCode.RequestCancel;
                    }

                    return ErrCode.Success;
                });
                actionList.Add(actCheckCancel);

                // The grab axes go to 0.0 only when all tips are selected and scanning is allowed.
                if ((dspmParam.tipState == XMotionConfig.HDIsTip_all) && bCandoscan)
                {
                    IEnumerable<HXAxis> grabRotateAxis = _tipsComp.Axes.Where(e => CheckGrabRotateAxis(e));
                    if (grabRotateAxis.Count() > 0)
                    {
                        ActAxisAbsMove actAxisAbsMove = new ActAxisAbsMove(grabRotateAxis.First().AxisId, 0.0, 10, grabRotateAxis.First().MaxSpeed, grabRotateAxis.First().Acc2, targetAccuracy);
                        actionList.Add(actAxisAbsMove);
                    }
                    IEnumerable<HXAxis> grabUDAxis = _tipsComp.Axes.Where(e => CheckGrabUDAxis(e));
                    if (grabUDAxis.Count() > 0)
                    {
                        ActAxisAbsMove actAxisAbsMove = new ActAxisAbsMove(grabUDAxis.First().AxisId, 0.0, 10, grabUDAxis.First().MaxSpeed, grabUDAxis.First().Acc2, targetAccuracy);
                        actionList.Add(actAxisAbsMove);
                    }
                    IEnumerable<HXAxis> grabFBAxis = _tipsComp.Axes.Where(e => CheckGrabFBAxis(e));
                    if (grabFBAxis.Count() > 0)
                    {
                        ActAxisAbsMove actAxisAbsMove = new ActAxisAbsMove(grabFBAxis.First().AxisId, 0.0, 10, grabFBAxis.First().MaxSpeed, grabFBAxis.First().Acc2, targetAccuracy);
                        actionList.Add(actAxisAbsMove);
                    }
                    IEnumerable<HXAxis> grabAxis = _tipsComp.Axes.Where(e => CheckGrabAxis(e));
                    if (grabAxis.Count() > 0)
                    {
                        ActAxisAbsMove actAxisAbsMove = new ActAxisAbsMove(grabAxis.First().AxisId, 0.0, 10, grabAxis.First().MaxSpeed, grabAxis.First().Acc2, targetAccuracy);
                        actionList.Add(actAxisAbsMove);
                    }
                }
                else if( bCandoscan)
                {
                    // On this path each selected channel only gets a log of its axis id and
                    // CurPos; no Z axis is moved.
                    for (int i = 0; i < 4; i++)
                    {
                        int tipId = i + 1;
                        bool tipMask = (dspmParam.tipState & (1 << i)) != 0;
                        if (tipMask)
                        {
                            bool isFirst1000Tip = checkFirst1000(_tipsComp.GetTipByType(tipId));
                            ActSendLog actLog2 = new ActSendLog("XMAxis ID - " + GetAxisByChannelId(tipId).AxisId + ": " + GetAxisByChannelId(tipId).CurPos);
                            actionList.Add(actLog2);                           
                          
                        }
                    }
                }
                // Everything needed to capture an image is grouped under bCandoscan, so with false
                // the decode step reads whatever INNERBARCODE already holds.
                if(bCandoscan)
                {
                    ActProcess actMoveCamera = new ActProcess(() =>
                    {
                        if (dspmParam.tipState != XMotionConfig.HDIsTip_all)
                            ProductBarcodeDAL.Instance.MoveCamera(QRProductionInfoEx.checkLevel);

                        if (dspmParam.detectTime != 0)
                            ProductBarcodeDAL.Instance.SetupCameraFrame(50);
                    });

                    actionList.Add(actMoveCamera);

                    // Sets the XMotion output to 400 and returns its result as the step result,
                    // between camera positioning and the trigger.
                    ActProcess xthetavelocity = new ActProcess(() =>
                    {
                        return XMotionManager.SetXMotionOutput(400);
                    });

                    actionList.Add(xthetavelocity);

                    var mstesttime = ScanUtil.Update();
                    // Same trigger as the override: light on for detectTime milliseconds, plus 100
                    // ms and the time-lapse read when the checksum algorithm applies.
                    if (dspmParam.tipState == XMotionConfig.HDIsTip_all)
                    {
                        ActProcess actTrigCamera = new ActProcess(() =>
                        {
                            ProductBarcodeDAL.Instance.lightEnable(0, 1);
                            int frameDelay = dspmParam.detectTime;
                            ProductBarcodeDAL.Instance.SetupCameraFrame(frameDelay);
                            Thread.Sleep(frameDelay);
                            if (bCheckCheckSumCal)
                            {
                                Thread.Sleep(100);
                                msretdist = ScanUtil.GetTimeLapse();
                            }
                            ProductBarcodeDAL.Instance.lightEnable(0, 0);
                        });
                        actionList.Add(actTrigCamera);
                    }
                    else
                    {
                        // Per-tip scans trigger through soft input XDI23 instead.
                        ActSetSoftDi pactSetSoftDi23 = new ActSetSoftDi(_dipcomp, "XDI23", true);
                        actionList.Add(pactSetSoftDi23);
                        ActSendLog actLog2 = new ActSendLog("[动作:SetSoftDi23]");
                        actionList.Add(actLog2);
                        if (bCheckCheckSumCal)
                        {
                            Thread.Sleep(100);
                            msretdist = ScanUtil.GetTimeLapse();
                        }
                    }
                }
                DetectItemResult scanItemRes = new DetectItemResult(EnumTestItem.ProductScan, dspmParam.tipType);
                // Function test on DeviceType 0 clears the error code before the scan runs.
                if (dspmParam.doFunctionTest && 0 == SystemBasicParamManager.Instance.DeviceType )
                {
                    ActClearErrCode actScanBarcordRet = new ActClearErrCode();
                    actionList.Add(actScanBarcordRet);
                }

                if (dspmParam.doFunctionTest && 0 == SystemBasicParamManager.Instance.DeviceType )
                {
                    // Copies msretdist into dcr when this step runs.
                    ActProcess actInitRecordData = new ActProcess(() =>
                    {
                        if (dcr != null)
                        {
                            dcr.ScanRetDist = msretdist;
                        }
                    });
                    actionList.Add(actInitRecordData);
                }

                ActRetryExecWithStatus actProductScanTestWithCode = new ActRetryExecWithStatus(1, new ActSeq()
                {
                    new ActProcess(async () =>
                    {
                    }
                    ),

                    new ActProcess(async () =>
                    {
                        // Returns BarCodeScanFailed or Success from DecodeProductCode; sr receives
                        // the decoded record through the captured local.
                        return DecodeProductCode(dcr, msretdist, ref sr);
                    
                    }
                        ),

                     new ActProcess(async () =>
                    {           
                        return ErrCode.Success;
                    }
                    ),  
                });
                // The same instance is also the first step of recordScanResultInfo below.
                ActRetryExec actProductScanTest = new ActRetryExec(actProductScanTestWithCode, 1);
                actionList.Add(actProductScanTest);

                var sacnai = new ScanActionInfo();

                ActSeq recordScanResultInfo = new ActSeq()
                {
                    actProductScanTest,
                    new ActProcess(()=>{
                        var code = ProductBarcodeDAL.Instance.INNERBARCODE;
                        // Null and "-1" both become empty, matching DecodeProductCode, so this
                        // step never stores either value as the code.
                        code = (code == null) ?"" : ((code == "-1") ? "" : code);
                        sacnai.code = code;
                        sacnai.sr = sr;
                        sacnai.msretdist = msretdist;

                        var errCode = scanItemRes.NotTestedResult("");

                        if (dcr == null)
                        {
                            return errCode;
                        }

                        // The record is marked as failed in memory until combineCodeSucc
                        // overwrites it and saves.
                        dcr.StartTime=DateTime.Now;
                        dcr.EndTime=DateTime.Now.AddSeconds(1);
                        dcr.Result=false;
                        dcr.UpdateTime=DateTime.Now;
                        dcr.Code = sacnai.code;
                        
                        return errCode;
                    })
                };

                // Runs the re-scan and code capture only when doFunctionTest is set.
                ActIf actIfRecordData = new ActIf(() => { return dspmParam.doFunctionTest; }, recordScanResultInfo);
                actionList.Add(actIfRecordData);

                // Saves dcr with Result true and all verification flags cleared. BoxSN, ProductSN,
                // TipType, TipSN and Check are copied from sacnai.sr only when
                // recordScanResultInfo stored one.
                var combineCodeSucc = new ActProcess(() =>
                {
                    if (dcr == null)
                    {
                        return ErrCode.Success;
                    }

                    dcr.StartTime=DateTime.Now;
                    dcr.EndTime=DateTime.Now.AddSeconds(1);
                    dcr.IsCustomerSpec = false;
                    dcr.IsVerificationOne4 = false;
                    dcr.IsVerificationOne5 = false;
                    dcr.IsVerificationTwo4 = false;
                    dcr.IsVerificationTwo5 = false;
                    dcr.IsVerificationThree0 = false;
                    dcr.IsVerificationThree55 = false;
                    dcr.IsVerificationFour = false;
                    dcr.IsVerificationFive4 = false;
                    dcr.IsVerificationFive5 = false;
                    dcr.IsVerificationSix5 = false;
                    dcr.IsVerificationSeven4 = false;
                    dcr.IsVerificationSeven5 = false;
                    dcr.IsVerificationEight5 = false;
                    dcr.Result = true;
                    dcr.UpdateTime = DateTime.Now;
                    dcr.ScanRetDist = msretdist;
                   
                    if (sacnai.sr != null)
                    {
                        dcr.BoxSN = sacnai.sr.BoxSN;
                        dcr.ProductSN = sacnai.sr.ProductSN;
                        dcr.TipType = sacnai.sr.TipType;
                        dcr.TipSN = sacnai.sr.TipSN;
                        dcr.Check = sacnai.sr.Check;
                    }
                    dcr.Code = sacnai.code;

                    // The one call in this overload that persists dcr.
                    DataRWDalDrive.DalDrivers.DensityCheckDal.Instance.SaveOrUpdate(dcr);

                    scanItemRes.TestStatus = DataRWDalDrive.Records.ToolTestStatus.Untested;

                    return ErrCode.Success;
                });
                actionList.Add(combineCodeSucc);

                if (dspmParam.doFunctionTest)
                {
                    // Posts the same TypeFailSN result with an empty code as the override.
                    ActProductScanTestUpdate actScanUpdateTestResult = new ActProductScanTestUpdate(scanItemRes)
                    {
                        Result = ToolBarCodeResult.TypeFailSN,
                        Stage = "ProductScanTest",
                        Description = "条码\"" + "" + "\"不合法，扫描失败",
                        Code = ""
                    };
                    actionList.Add(actScanUpdateTestResult);
                }
            }

            // Runs the list in order once the lock has been released.
            ExecuteActionList(actionList);
        }
        #endregion

        /// <summary>The decode step of the scan sequences (ExcuteActions): decodes the code the reader
        /// holds into sr and fills the record in memory.</summary>
        private ErrCode DecodeProductCode(DensityCheckRecord dcr, float msretdist, ref ScanRecord sr)
        {
            // "-1" from the reader is treated like no code at all and becomes an empty string.
            string innerBarcode = ProductBarcodeDAL.Instance.INNERBARCODE;
            innerBarcode = (innerBarcode == null) ?"" : ((innerBarcode == "-1") ? "" : innerBarcode);
            // FormulateProductSN builds the code to decode from the raw barcode and
            // CodeItem.onestead. Substring(0, 6) then throws ArgumentOutOfRangeException if that
            // result has fewer than six characters.
            string code = CodeItem.FormulateProductSN(innerBarcode, CodeItem.onestead);
            string tipType = code.Substring(0, 6);
            // Only codes starting with one of these two prefixes are decoded into sr and written
            // to dcr. Any other code goes straight to the DeviceType check and leaves sr as the
            // caller passed it, because it is ref, not out.
            if (tipType == "600760" || tipType == "510760" )
            {
                // Codes shorter than 28 characters use the overload with true and need only
                // TipType and TipSN. A 27-character code takes this path; a 28-character one takes
                // the full path below.
                if (code.Length < 28)
                {
                    ScanRecordDal.Instance.DecodeScanRecord(code, out sr,true);
                    if (sr == null || sr.TipType==null||sr.TipSN ==null)
                    {
                        return ErrCode.BarCodeScanFailed;
                    }
                }
                else
                {
                    ScanRecordDal.Instance.DecodeScanRecord(code, out sr);
                    // Full codes must supply all five fields, and on DeviceType 0 TipSN must also
                    // contain QRProductionInfoEx.TipSN7.
                    if (sr == null || sr.TipType == null || sr.TipSN == null || sr.Check == null
                        || sr.BoxSN == null || sr.ProductSN == null)
                    {
                        return ErrCode.BarCodeScanFailed;
                    }
                    if(0 == SystemBasicParamManager.Instance.DeviceType && (!sr.TipSN.Contains(QRProductionInfoEx.TipSN7)))
                    {
                        return ErrCode.BarCodeScanFailed;
                    }
                }

                // Filled in memory only; combineCodeSucc saves it. On the short path, BoxSN,
                // ProductSN and Check are copied as decoded, and the check above allowed them to
                // be null.
                if (dcr != null)
                {
                     dcr.StartTime=DateTime.Now;
                     dcr.EndTime=DateTime.Now.AddSeconds(1); 
                     dcr.IsCustomerSpec = false; 
                     dcr.IsVerificationOne4 = false;
                     dcr.IsVerificationOne5=false;
                     dcr.IsVerificationTwo4 = false;
                     dcr.IsVerificationTwo5 = false;
                     dcr.IsVerificationThree0 = false;
                     dcr.IsVerificationThree55 = false;
                     dcr.IsVerificationFour = false; 
                     dcr.IsVerificationFive4 = false;
                     dcr.IsVerificationFive5 = false;
                     dcr.IsVerificationSix5 = false;
                     dcr.IsVerificationSeven4 = false;
                     dcr.IsVerificationSeven5 = false;
                     dcr.IsVerificationEight5 = false;
                     dcr.Result = true;
                     dcr.UpdateTime = DateTime.Now;
                     dcr.ScanRetDist = msretdist;
                     dcr.BoxSN = sr.BoxSN;
                     dcr.ProductSN = sr.ProductSN;
                     dcr.TipType = sr.TipType;
                     dcr.TipSN = sr.TipSN;
                     dcr.Check = sr.Check;
                     // dcr.Code gets the formulated code, not the raw INNERBARCODE.
                     dcr.Code = code;
                }          
            }

            // On DeviceType 0 every code, with a matched prefix or not, must also pass
            // CodeRuleValidation; other device types skip this check.
            if (0 == SystemBasicParamManager.Instance.DeviceType)
            {
                if(!ProductionDataCheck.CodeRuleValidation(code))
                { 
                    return ErrCode.BarCodeScanFailed;
                }
            }

            // Reached for any other device type or after a passing rule check, including codes
            // whose prefix was never decoded.
            return ErrCode.Success;
        }
    }
}
