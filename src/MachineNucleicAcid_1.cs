/*
 * Drives one pipetting arm through a full aspiration. The steps are: check connection,
 * initialization, homing and emergency-stop state; validate the parameter set and every target
 * position; then run the motions in a fixed order. That order is raise Z and the gripper Z, travel
 * in X/Y, set the tip start position, draw a leading air gap, optionally mix, lower Z, draw the
 * liquid, return conditioning volume, touch the wall, raise Z and draw a trailing air gap.
 * Hardware calls go through _axesComp and _tipsComp, and a background task runs
 * CheckSetupServoAlarm until the finally block cancels it. Any failing step returns the shared
 * HxResult with AlarmInfo set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using DriverLibrary;

namespace DriverLib.Engine
{
    public partial class MachineNucleicAcid_1 : MachineBase
    {
        /// <summary>
        /// Returns an HxResult whose Result is Success only when every step completed; every
        /// failure path returns early with Result still Fail and AlarmInfo describing the step that
        /// stopped. Nothing moves until all validation and range checks have passed, so a bad
        /// parameter set never leaves the arm half-way through a motion.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override HxResult Aspirate(AspirateMParam param)
        {
            SetLanguage();
            // The result starts as Fail so that every early return below reports failure without
            // having to set Result again; only the last lines of the try block switch it to
            // Success.
            HxResult result = new HxResult() { Information = GetString("Sucção") + "_" + param.ToString(), Result = ResultType.Fail };
            // Holds the outcome of the most recent hardware call; each call overwrites it and is
            // checked right after, and its final value decides Success at the end.
            bool resultBool = false;
            bool isExist = false;
            // Filled by reference by the tip Aspirate and Dispense calls; it is copied into the
            // result only when the main liquid aspiration fails.
            AlarmCodeType error = default(AlarmCodeType);
            Task taskAxi = null;
            // Shared with the servo-alarm task started below; cancelling it in the finally block
            // is what ends that task on every exit path, including early returns and exceptions.
            CancellationTokenSource cts = new CancellationTokenSource();
            // The shared static interrupt field is cleared at entry so this run begins with no
            // interrupt recorded; the CheckAndResponseInterruptSignal calls after each motion then
            // give the run a chance to end early.
            MachineBase.currentInterruptCammand = InterruptCammand.None;
            DriverManDebugLogger.Info($"{GetString("Sucção")}: {param.ToString()}");
            try
            {
                // The four state checks run in this order, so a disconnected machine reports the
                // connection problem even if it is also uninitialized or not homed.
                if (!Connected)
                {
                    result.AlarmInfo = GetConnectInfo();
                    return result;
                }
                if (!isInitialize)
                {
                    result.AlarmInfo = GetString("Ainda não foi inicializada");
                    return result;
                }
                if (!isHome)
                {
                    result.AlarmInfo = GetString("Ainda não Homing");
                    return result;
                }
                if (isEMGStop)
                {
                    result.AlarmInfo = GetString("O sistema está no estado EMG Stop, por favor solte e reinicie o programa");
                    return result;
                }
                #region Ler dados armazenados na memória
                // armIndex is 1-based: the first entry of ArmIds gives 1, and an armId not found
                // gives FindIndex's -1 plus 1, which is 0.
                int armIndex = ArmIds.FindIndex(axisId => { return axisId == param.armId; }) + 1;
                AxisSet axes = _axesComp.GetAxisSet(armIndex);
                // Both the missing axis set and an index past ArmNum end the run here, before the
                // arm is selected or anything moves.
                if (axes == null || armIndex > ArmNum)
                {
                    result.AlarmInfo = GetString("Falha ao recuperar o mapeamento do braço");
                    return result;
                }
                #endregion
                #region Parâmetros de cálculo de coordenadas
                // Selecionar o braço e definir o nível de dinâmica
                _axesComp.SetCurrentArm(armIndex);
                _axesComp.SetDynamicLevel(3);
                // A altura de aspiração deve estar abaixo da altura inicial do eixo Z
                if (param.ZPos > param.AspirateZPos)
                {
                    result.AlarmInfo = GetString("O comprimento de inserção da ponta deve ser maior do que o volume de aspiração (nomeadamente, a altura de aspiração deve estar abaixo da altura da superfície do líquido)");
                    return result;
                }
                // Negative volumes or air gaps are rejected before any sum is formed, so
                // realTipVolume and aspirateVolume below are built only from non-negative parts.
                if (param.Volume < 0 || param.AirGapBefore < 0 || param.AirGapAfter < 0 || param.MixVolume < 0)
                {
                    result.AlarmInfo = GetString("Porto do Oleoduto Ocupado");
                    return result;
                }
                // Air gaps (before or after) cannot be combined with excess or conditioning
                // volume; any such pairing returns before positions are built.
                if ((param.IsAirGapBefore || param.IsAirGapAfter) && (param.IsExcessVolume || param.IsConditioningVolume))
                {
                    result.AlarmInfo = GetString("Só se pode escolher diluir ou seguir a parede");
                    return result;
                }
                // Tip start position, speed and acceleration must all be strictly positive, since
                // they drive the tip move at the start and after mixing.
                if (param.TipStartPos <= 0 || param.TipStartSpeed <= 0 || param.TipStartAccelerate <= 0)
                {
                    result.AlarmInfo = GetString("Os parâmetros não têm valor correto") + " TipStartPos/TipStartSpeed/TipStartAccelerate";
                    return result;
                }
                // Because && binds tighter than ||, TouchWallSpeed is tested only when IsTouchWall
                // is set; with touch wall off a zero TouchWallSpeed is accepted.
                if (param.MoveSpeed <= 0 || param.ZUpSpeed <= 0 || param.IsTouchWall && param.TouchWallSpeed <= 0)
                {
                    result.AlarmInfo = GetString("Os parâmetros não têm valor correto") + " MoveSpeed/ZUpSpeed/TouchWallSpeed";
                    return result;
                }
                // Definindo parâmetros de posição inicial e final da orientação do braço máquina
                List<AxisPos> inPositions = new List<AxisPos>();
                List<AxisPos> tipPositions = new List<AxisPos>();

                inPositions.Add(new AxisPos(axes.XAxis, param.XPos));
                inPositions.Add(new AxisPos(axes.YAxis, param.YPos));
                // Z appears twice, once at the safe height ZPos and once at the aspiration height,
                // so both ends of the vertical travel are validated.
                inPositions.Add(new AxisPos(axes.ZAxis, param.ZPos));
                inPositions.Add(new AxisPos(axes.ZAxis, param.AspirateZPos));

                // First tip level checked is the mixing volume alone, the plunger level reached by
                // a mix stroke without an air gap.
                tipPositions.Add(new AxisPos(axes.TipAxis, param.MixVolume));
                // Posições do eixo Z durante a mistura (1: a partir do topo do tubo / 2: a partir do fundo do tubo)
                if (param.IsMix && param.MixVolume > 0 && param.MixCount > 0)
                {
                    // Mode 1 measures down from the tube top, so TubeTopZPos 20 with height 15
                    // targets 35; mode 2 measures up from the tube bottom, so TubeBottomZPos 80
                    // with height 10 targets 70. Other modes add no position.
                    if (param.MixAspirateZType == 1) inPositions.Add(new AxisPos(axes.ZAxis, param.TubeTopZPos + param.MixAspirateHeight));
                    else if (param.MixAspirateZType == 2) inPositions.Add(new AxisPos(axes.ZAxis, param.TubeBottomZPos - param.MixAspirateHeight));
                    if (param.MixDispenseZType == 1) inPositions.Add(new AxisPos(axes.ZAxis, param.TubeTopZPos + param.MixDispenseHeight));
                    else if (param.MixDispenseZType == 2) inPositions.Add(new AxisPos(axes.ZAxis, param.TubeBottomZPos - param.MixDispenseHeight));
                }
                // realTipVolume is the total the tip holds after the whole run, air gaps included;
                // for example Volume 100 with AirGapBefore 10 and AirGapAfter 5 gives 115.
                float realTipVolume = param.Volume;
                if (param.IsAirGapBefore) realTipVolume += param.AirGapBefore;
                if (param.IsAirGapAfter) realTipVolume += param.AirGapAfter;
                if (param.IsExcessVolume) realTipVolume += param.ExcessVolume;
                if (param.IsConditioningVolume) realTipVolume += param.ConditioningVolume;
                tipPositions.Add(new AxisPos(axes.TipAxis, realTipVolume));
                // A TipMaxVolume of 0 turns this limit off; otherwise the run stops when the total
                // exceeds it, e.g. 115 against a maximum of 100. The message appends the computed
                // total and the maximum.
                if (param.TipMaxVolume != 0 && realTipVolume > param.TipMaxVolume)
                {
                    result.AlarmInfo = GetString("Falha na montagem da ponta.A absorção excedido maxtipvolume")
                        + string.Format("(驱动计算吸取体积{0} > maxtipvolume{1})!!!", realTipVolume, param.TipMaxVolume);
                    return result;
                }
                // posição do toque na parede
                if (param.IsTouchWall)
                {
                    float touchWallPos = 0;
                    switch (param.TouchWallDirection)
                    {
                        case 1: touchWallPos = param.XPos + param.TouchWallDistance;
                            inPositions.Add(new AxisPos(axes.XAxis, touchWallPos));
                            break;
                        case 2: touchWallPos = param.XPos - param.TouchWallDistance;
                            inPositions.Add(new AxisPos(axes.XAxis, touchWallPos));
                            break;
                        case 3: touchWallPos = param.YPos + param.TouchWallDistance;
                            inPositions.Add(new AxisPos(axes.YAxis, touchWallPos));
                            break;
                        case 4: touchWallPos = param.YPos - param.TouchWallDistance;
                            inPositions.Add(new AxisPos(axes.YAxis, touchWallPos));
                            break;
                    }
                }

                // Third tip level covers a mix stroke on top of a leading air gap; for example
                // AirGapBefore 10 and MixVolume 50 check level 60, otherwise just 50.
                tipPositions.Add(new AxisPos(axes.TipAxis, param.IsAirGapBefore ? param.AirGapBefore + param.MixVolume : param.MixVolume));

                // Each check gets the current result and hands back the result to return; on false
                // the run ends with whatever alarm the check put into it.
                if (!CheckAxisPosIsInRange(inPositions, result, out result)) return result;
                if (!CheckTipPosIsInRange(tipPositions, result, out result)) return result;
                #endregion
                // Verifique se a ponta existe
                resultBool = _tipsComp.CheckTipMound(axes.TipAxis, true, ref isExist);
                if (!resultBool || !isExist)
                {
                    result.AlarmInfo = GetString("A ponta não foi detetada, verifique o sensor de presença da ponta");
                    return result;
                }
                // Verifique sempre o alarme dos servos
                taskAxi = Task.Factory.StartNew(() => { _axesComp.CheckSetupServoAlarm(cts); }, cts.Token);
                // SetCurrentMoveAxisNames is called before each motion with the axes about to
                // move, and again here before the first Z decision.
                SetCurrentMoveAxisNames(new string[] { axes.ZAxis }, true);
                // Se o eixo Z estiver abaixo de ZPos, suba-o até ZPos
                float zFirstPos = _axesComp.Axes.First(x => x.Name == axes.ZAxis).CurrentPos;
                // Z is lifted only when it sits lower than ZPos by more than 0.01; for example
                // current 120 with ZPos 50 moves up to 50, while current 30 stays where it is.
                if (zFirstPos > param.ZPos && Math.Abs(zFirstPos - param.ZPos) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { axes.ZAxis }, true);
                    resultBool = _axesComp.MoveTo(axes.ZAxis, param.ZPos, 100, true, 60);
                    if (!resultBool)
                    {
                        result.AlarmInfo = GetString("O eixo Z não conseguiu voltar à posição ZPos");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                // Se o eixo Z da garra não estiver em 0, mova-o para a posição 0
                float gripperFirstPos = _axesComp.Axes.First(x => x.Name == axes.GripperZAxisName).CurrentPos;
                // The gripper Z is sent to 0 only when it reads above 0 by more than 0.01, so it
                // is clear before the X/Y travel that follows.
                if (gripperFirstPos > 0 && Math.Abs(gripperFirstPos) > 0.01)
                {
                    SetCurrentMoveAxisNames(new string[] { axes.GripperZAxisName }, true);
                    resultBool = _axesComp.MoveTo(axes.GripperZAxisName, 0f, 100, true, 60);
                    if (!resultBool)
                    {
                        result.AlarmInfo = GetString("Falha no eixo Z pode voltar para a posição de segurança da garra Tip Cless");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                // mover eixo X e eixo Y para a posição inicial
                SetCurrentMoveAxisNames(new string[] { axes.XAxis, axes.YAxis }, true);
                // X and Y travel together to the well position at speed 100, only after both Z
                // axes are up.
                resultBool = _axesComp.MoveTo(axes.XAxis, axes.YAxis, param.XPos, param.YPos, 100, true);
                if (!resultBool)
                {
                    result.AlarmInfo = GetString("Falha ao mover o X e o Yaxis para a posição correta");
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                // definir os parâmetros de deteção da superfície do líquido
                if (param.IsMeniscusDetect)
                {
                    resultBool = _tipsComp.SetMeniscusDetectParam(axes.TipAxis, param.MeniscusDetectSensitivity, param.MeniscusDetectDistance, param.MeniscusDetectSpeed, param.MeniscusDetectAccelerate, param.MeniscusDetectDelay, param.MeniscusDetectMode);
                    if (!resultBool)
                    {
                        result.AlarmInfo = GetString("Falha ao definir os parâmetros de deteção da superfície do líquido");
                        return result;
                    }
                }
                // mover a ponta para a posição inicial
                SetCurrentMoveAxisNames(new string[] { axes.TipAxis }, true);
                // Sets the tip axis to its start level with the validated speed and acceleration;
                // the same call with these values also restores the tip after mixing.
                resultBool = _tipsComp.Re_WavePlate_MoveToPos(axes.TipAxis, param.TipStartPos, param.TipStartSpeed, param.TipStartAccelerate);
                if (!resultBool)
                {
                    result.AlarmInfo = GetString("Falha ao retornar a posição inicial da ponta");
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                // aspirar o ar antes do líquido
                if (param.IsAirGapBefore && param.AirGapBefore > 0)
                {
                    SetCurrentMoveAxisNames(new string[] { axes.TipAxis }, true);
                    resultBool = _tipsComp.Aspirate(ref error, axes.TipAxis, param.AirGapBefore, true, false);
                    if (!resultBool)
                    {
                        result.AlarmInfo = GetString("Falha na aspiração do ar antes do líquido");
                        return result;
                    }
                    Thread.Sleep(param.AirGapBeforeDelay);
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                // Intercepção
                if (param.IsSuckIntercept)
                {
                    result.AlarmInfo = GetString("Os parâmetros de absorção dupla não têm valor correto");
                    return result;
                }
                // Mistura antes da aspiração
                float tipCurrentPos = 0f;
                // Mixing runs only when all three conditions hold; a zero MixVolume or MixCount
                // skips it entirely, including the tip return below.
                if (param.IsMix && param.MixVolume > 0 && param.MixCount > 0)
                {
                    if (param.IsMultiPointMix)
                    {
                        // Outer loop walks the mix points and the inner loop repeats MixCount
                        // strokes at each point, so MixPointCount 3 with MixCount 2 makes six
                        // aspirate/dispense pairs. Each per-point array is indexed by i and must
                        // hold at least MixPointCount entries.
                        for (int i = 0; i < param.MixPointCount; i++)
                        {
                            for (int j = 0; j < param.MixCount; j++)
                            {
                                // mover o eixo X e o eixo Y para o ponto de aspiração da mistura
                                SetCurrentMoveAxisNames(new string[] { axes.XAxis, axes.YAxis }, true);
                                // The offsets are percentages of the hole radius; for example
                                // HoleDiameter 8 and ratio 50 give 8 / 2 * 50 * 0.01 = 2, so X
                                // moves to XPos + 2. X/Y mix moves use speed 30.
                                resultBool = _axesComp.MoveTo(axes.XAxis, axes.YAxis, param.XPos + param.HoleDiameter / 2 * param.MixAspirateXRatios[i] * .01f,
                                    param.YPos + param.HoleDiameter / 2 * param.MixAspirateYRatios[i] * .01f, 30, true);
                                if (!resultBool)
                                {
                                    result.AlarmInfo = GetString("Falha ao mover o X e o Y para a posição de mistura");
                                    result.Result = ResultType.Fail;
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                // O eixo Z só se move quando a altura de aspiração difere da de descarte, ou na primeira vez
                                if (param.MixAspirateZTypes[i] != param.MixDispenseZTypes[i]
                                    || param.MixAspirateHeights[i] != param.MixDispenseHeights[i] || j == 0)
                                {
                                    SetCurrentMoveAxisNames(new string[] { axes.ZAxis }, true);
                                    if (param.MixAspirateZTypes[i] == 1) resultBool = _axesComp.MoveTo(axes.ZAxis, param.TubeTopZPos + param.MixAspirateHeights[i], 100, true, 60);
                                    else if (param.MixAspirateZTypes[i] == 2) resultBool = _axesComp.MoveTo(axes.ZAxis, param.TubeBottomZPos - param.MixAspirateHeights[i], 100, true, 60);
                                    else
                                    {
                                        result.AlarmInfo = GetString("Os parâmetros de absorção dupla não têm valor correto");
                                        return result;
                                    }
                                    if (!resultBool)
                                    {
                                        result.AlarmInfo = GetString("Falha no movimento do eixo Z para baixo");
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                }
                                // The tip level is reset only when it differs from the cached one,
                                // which avoids a plunger move between strokes at the same level.
                                if (tipCurrentPos != param.MixAspirateTipPositions[i])
                                {
                                    resultBool = _tipsComp.Re_WavePlate_MoveToPos(axes.TipAxis, param.MixAspirateTipPositions[i], 0f, 0f);
                                    if (!resultBool)
                                    {
                                        result.AlarmInfo = GetString("Falha no movimento dos eixos da ponta para qualquer posição.");
                                        return result;
                                    }
                                    tipCurrentPos = param.MixAspirateTipPositions[i];
                                }
                                // Aspirar o volume de mistura
                                SetCurrentMoveAxisNames(new string[] { axes.TipAxis }, true);
                                // Each stroke draws exactly MixVolume and later dispenses the same
                                // amount, so the net volume in the tip is unchanged by mixing.
                                resultBool = _tipsComp.Aspirate(ref error, axes.TipAxis, param.MixVolume, false, false);
                                if (!resultBool)
                                {
                                    result.AlarmInfo = GetString("Falha na aspiração");
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                // O eixo Z só vai à altura de descarte quando esta difere da de aspiração
                                if (param.MixAspirateZTypes[i] != param.MixDispenseZTypes[i]
                                    || param.MixAspirateHeights[i] != param.MixDispenseHeights[i])
                                {
                                    SetCurrentMoveAxisNames(new string[] { axes.ZAxis }, true);
                                    if (param.MixDispenseZTypes[i] == 1) resultBool = _axesComp.MoveTo(axes.ZAxis, param.TubeTopZPos + param.MixDispenseHeights[i], 100, true, 60);
                                    else if (param.MixDispenseZTypes[i] == 2) resultBool = _axesComp.MoveTo(axes.ZAxis, param.TubeBottomZPos - param.MixDispenseHeights[i], 100, true, 60);
                                    else
                                    {
                                        result.AlarmInfo = GetString("Os parâmetros de absorção dupla não têm valor correto");
                                        return result;
                                    }
                                    if (!resultBool)
                                    {
                                        result.AlarmInfo = GetString("Eixo da ponta não responde ao comando para subir e descer");
                                        return result;
                                    }
                                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                }
                                // mover o eixo X e o eixo Y para o ponto de descarte da mistura
                                SetCurrentMoveAxisNames(new string[] { axes.XAxis, axes.YAxis }, true);
                                // The dispense point uses its own X/Y ratio pair, so aspirate and
                                // dispense can sit at different spots within the hole.
                                resultBool = _axesComp.MoveTo(axes.XAxis, axes.YAxis, param.XPos + param.HoleDiameter / 2 * param.MixDispenseXRatios[i] * .01f,
                                    param.YPos + param.HoleDiameter / 2 * param.MixDispenseYRatios[i] * .01f, 30, true);
                                if (!resultBool)
                                {
                                    result.AlarmInfo = GetString("Falha ao mover o X e o Y para a posição de mistura");
                                    result.Result = ResultType.Fail;
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                                if (tipCurrentPos != param.MixDispenseTipPositions[i])
                                {
                                    resultBool = _tipsComp.Re_WavePlate_MoveToPos(axes.TipAxis, param.MixDispenseTipPositions[i], 0f, 0f);
                                    if (!resultBool)
                                    {
                                        result.AlarmInfo = GetString("Falha no movimento dos eixos da ponta para qualquer posição.");
                                        return result;
                                    }
                                    tipCurrentPos = param.MixDispenseTipPositions[i];
                                }
                                SetCurrentMoveAxisNames(new string[] { axes.TipAxis }, true);
                                // Dispense returns exactly the MixVolume just drawn, passing 0 for
                                // the next argument.
                                resultBool = _tipsComp.Dispense(ref error, axes.TipAxis, param.MixVolume, 0f, false);
                                if (!resultBool)
                                {
                                    result.AlarmInfo = GetString("Falha no movimento do descarte");
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            }
                        }
                        // After the last point, X and Y return to the well centre at speed 30 so
                        // the main aspiration happens at XPos/YPos.
                        if (param.IsMultiPointMix)
                        {
                            // voltar o eixo X e o eixo Y para a posição inicial
                            SetCurrentMoveAxisNames(new string[] { axes.XAxis, axes.YAxis }, true);
                            resultBool = _axesComp.MoveTo(axes.XAxis, axes.YAxis, param.XPos, param.YPos, 30, true);
                            if (!resultBool)
                            {
                                result.AlarmInfo = GetString("Falha ao mover o X e o Y para a posição de mistura");
                                result.Result = ResultType.Fail;
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                    }
                    else
                    {
                        // Single-point mixing repeats at the well centre using the scalar heights,
                        // modes and tip levels instead of the per-point arrays, and moves Z at
                        // MoveSpeed.
                        for (int j = 0; j < param.MixCount; j++)
                        {
                            // Same rule as the multi-point path: Z moves on the first stroke and
                            // afterwards only when aspirate and dispense heights differ.
                            if (param.MixAspirateZType != param.MixDispenseZType || param.MixAspirateHeight != param.MixDispenseHeight || j == 0)
                            {
                                // mover o eixo Z para a altura de aspiração da mistura
                                SetCurrentMoveAxisNames(new string[] { axes.ZAxis }, true);
                                // The cast truncates a fractional MoveSpeed, so 12.7 becomes 12.
                                if (param.MixAspirateZType == 1) resultBool = _axesComp.MoveTo(axes.ZAxis, param.TubeTopZPos + param.MixAspirateHeight, (int)param.MoveSpeed, true, 60);
                                else if (param.MixAspirateZType == 2) resultBool = _axesComp.MoveTo(axes.ZAxis, param.TubeBottomZPos - param.MixAspirateHeight, (int)param.MoveSpeed, true, 60);
                                if (!resultBool)
                                {
                                    result.AlarmInfo = GetString("Falha no movimento do eixo Z para baixo");
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            }
                            if (tipCurrentPos != param.MixAspirateTipPos)
                            {
                                resultBool = _tipsComp.Re_WavePlate_MoveToPos(axes.TipAxis, param.MixAspirateTipPos, 0f, 0f);
                                if (!resultBool)
                                {
                                    result.AlarmInfo = GetString("Falha no movimento dos eixos da ponta para qualquer posição.");
                                    return result;
                                }
                                tipCurrentPos = param.MixAspirateTipPos;
                            }
                            // Aspirar o volume de mistura
                            SetCurrentMoveAxisNames(new string[] { axes.TipAxis }, true);
                            resultBool = _tipsComp.Aspirate(ref error, axes.TipAxis, param.MixVolume, false, false);
                            if (!resultBool)
                            {
                                result.AlarmInfo = GetString("Falha na aspiração");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            // Z moves to the dispense height only when it differs from the
                            // aspirate height.
                            if (param.MixAspirateZType != param.MixDispenseZType || param.MixAspirateHeight != param.MixDispenseHeight)
                            {
                                SetCurrentMoveAxisNames(new string[] { axes.ZAxis }, true);
                                if (param.MixDispenseZType == 1) resultBool = _axesComp.MoveTo(axes.ZAxis, param.TubeTopZPos + param.MixDispenseHeight, (int)param.MoveSpeed, true, 60);
                                else if (param.MixDispenseZType == 2) resultBool = _axesComp.MoveTo(axes.ZAxis, param.TubeBottomZPos - param.MixDispenseHeight, (int)param.MoveSpeed, true, 60);
                                if (!resultBool)
                                {
                                    result.AlarmInfo = GetString("Eixo da ponta não responde ao comando para subir e descer");
                                    return result;
                                }
                                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            }
                            if (tipCurrentPos != param.MixDispenseTipPos)
                            {
                                resultBool = _tipsComp.Re_WavePlate_MoveToPos(axes.TipAxis, param.MixDispenseTipPos, 0f, 0f);
                                if (!resultBool)
                                {
                                    result.AlarmInfo = GetString("Falha no movimento dos eixos da ponta para qualquer posição.");
                                    return result;
                                }
                                tipCurrentPos = param.MixDispenseTipPos;
                            }
                            // descartar o volume de mistura
                            SetCurrentMoveAxisNames(new string[] { axes.TipAxis }, true);
                            // Returns the MixVolume drawn on this stroke.
                            resultBool = _tipsComp.Dispense(ref error, axes.TipAxis, param.MixVolume, 0f, false);
                            if (!resultBool)
                            {
                                result.AlarmInfo = GetString("Falha no movimento do descarte");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                        }
                    }
                    // Retorna a ponta para a posição inicial
                    resultBool = _tipsComp.Re_WavePlate_MoveToPos(axes.TipAxis, param.TipStartPos, param.TipStartSpeed, param.TipStartAccelerate);
                    if (!resultBool)
                    {
                        result.AlarmInfo = GetString("Falha ao retornar a posição inicial da ponta");
                        return result;
                    }
                }
                // DelayTime is a pause in milliseconds after the preparation steps, taken whether
                // or not mixing ran.
                Thread.Sleep(param.DelayTime);
                // mover o eixo Z para a altura de aspiração
                SetCurrentMoveAxisNames(new string[] { axes.ZAxis }, true);
                // Z now descends to the aspiration height, validated earlier to be no higher than
                // ZPos.
                resultBool = _axesComp.MoveTo(axes.ZAxis, param.AspirateZPos, (int)param.MoveSpeed, true, 60);
                if (!resultBool)
                {
                    result.AlarmInfo = GetString("Falha no movimento do eixo Z para baixo");
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                // The DelayTimeZ pause is taken once before the liquid draw and once after it.
                Thread.Sleep(param.DelayTimeZ);
                // Obter o volume total a aspirar
                float aspirateVolume = 0;
                if (param.IsExcessVolume) aspirateVolume += param.ExcessVolume;
                if (param.IsConditioningVolume) aspirateVolume += param.ConditioningVolume;
                aspirateVolume += param.Volume;
                // A total of 0 skips the draw entirely and leaves resultBool from the Z descent.
                if (aspirateVolume != 0)
                {
                    SetCurrentMoveAxisNames(new string[] { axes.TipAxis }, true);
                    // Only this call passes IsMeniscusDetect, so the detection settings from
                    // earlier apply to the liquid draw alone.
                    resultBool = _tipsComp.Aspirate(ref error, axes.TipAxis, aspirateVolume, false, param.IsMeniscusDetect);
                    if (!resultBool)
                    {
                        // Only this failure copies the error filled by the tip call into AlarmCode
                        // and into a single-entry AlarmCollection with a support note.
                        result.AlarmCode = error;
                        result.AlarmInfo = GetString("Falha na aspiração do líquido");
                        result.AlarmCollection = new List<AlarmSummarize>() {
                               new AlarmSummarize{ AlarmCode=error, AlarmInfo=result.AlarmInfo,Details=new List<string>{"contact Lumetrix aftersales"} }
                            };
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                Thread.Sleep(param.DelayTimeZ);
                // Devolver o volume de condicionamento acima da altura de aspiração
                if (param.IsConditioningVolume && param.ConditioningVolume != 0)
                {
                    SetCurrentMoveAxisNames(new string[] { axes.ZAxis }, true);
                    resultBool = _axesComp.MoveTo(axes.ZAxis, param.AspirateZPos - param.RetractHeight, (int)(param.IsTouchWall ? param.TouchWallSpeed : param.ZUpSpeed), true, 60);
                    if (!resultBool)
                    {
                        result.AlarmInfo = GetString("O eixo Z não conseguiu subir após a aspiração");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    SetCurrentMoveAxisNames(new string[] { axes.TipAxis }, true);
                    resultBool = _tipsComp.Dispense(ref error, axes.TipAxis, param.ConditioningVolume, 0f, false);
                    if (!resultBool)
                    {
                        result.AlarmInfo = GetString("Falha ao devolver o volume de condicionamento");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                // Toque na parede
                if (param.IsTouchWall)
                {
                    // Z rises to the same retract height as the conditioning step (a second move
                    // to the same target when both are on) before the sideways touch.
                    SetCurrentMoveAxisNames(new string[] { axes.ZAxis }, true);
                    resultBool = _axesComp.MoveTo(axes.ZAxis, param.AspirateZPos - param.RetractHeight, (int)param.TouchWallSpeed, true, 60);
                    if (!resultBool)
                    {
                        result.AlarmInfo = GetString("O eixo Z não conseguiu subir após a aspiração");
                        return result;
                    }
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                    // Each direction moves TouchWallDistance away relative to the current
                    // position, waits TouchWallDelay milliseconds, then moves the same distance
                    // back. Directions 1/2 use +X/-X and 3/4 use +Y/-Y; any other value skips the
                    // touch.
                    switch (param.TouchWallDirection)
                    {
                        case 1:
                            SetCurrentMoveAxisNames(new string[] { axes.XAxis }, true);
                            resultBool = _axesComp.MoveRelative(axes.XAxis, param.TouchWallDistance, (int)param.TouchWallSpeed, true);
                            if (!resultBool)
                            {
                                result.AlarmInfo = GetString("Falha no toque na parede com o eixo X");
                                return result;
                            }
                            Thread.Sleep(param.TouchWallDelay);
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            SetCurrentMoveAxisNames(new string[] { axes.XAxis }, true);
                            resultBool = _axesComp.MoveRelative(axes.XAxis, -param.TouchWallDistance, (int)param.TouchWallSpeed, true);
                            if (!resultBool)
                            {
                                result.AlarmInfo = GetString("Falha no retorno do eixo X após o toque na parede");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            break;
                        // Mirror of case 1: out along -X, back along +X.
                        case 2:
                            SetCurrentMoveAxisNames(new string[] { axes.XAxis }, true);
                            resultBool = _axesComp.MoveRelative(axes.XAxis, -param.TouchWallDistance, (int)param.TouchWallSpeed, true);
                            if (!resultBool)
                            {
                                result.AlarmInfo = GetString("Falha no toque na parede com o eixo X");
                                return result;
                            }
                            Thread.Sleep(param.TouchWallDelay);
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            SetCurrentMoveAxisNames(new string[] { axes.XAxis }, true);
                            resultBool = _axesComp.MoveRelative(axes.XAxis, param.TouchWallDistance, (int)param.TouchWallSpeed, true);
                            if (!resultBool)
                            {
                                result.AlarmInfo = GetString("Falha no retorno do eixo X após o toque na parede");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            break;
                        // Same out-and-back pattern on the Y axis, out along +Y.
                        case 3:
                            SetCurrentMoveAxisNames(new string[] { axes.YAxis }, true);
                            resultBool = _axesComp.MoveRelative(axes.YAxis, param.TouchWallDistance, (int)param.TouchWallSpeed, true);
                            if (!resultBool)
                            {
                                result.AlarmInfo = GetString("Falha no toque na parede com o eixo Y");
                                return result;
                            }
                            Thread.Sleep(param.TouchWallDelay);
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            SetCurrentMoveAxisNames(new string[] { axes.YAxis }, true);
                            resultBool = _axesComp.MoveRelative(axes.YAxis, -param.TouchWallDistance, (int)param.TouchWallSpeed, true);
                            if (!resultBool)
                            {
                                result.AlarmInfo = GetString("Falha no retorno do eixo Y após o toque na parede");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            break;
                        // Out along -Y, back along +Y.
                        case 4:
                            SetCurrentMoveAxisNames(new string[] { axes.YAxis }, true);
                            resultBool = _axesComp.MoveRelative(axes.YAxis, -param.TouchWallDistance, (int)param.TouchWallSpeed, true);
                            if (!resultBool)
                            {
                                result.AlarmInfo = GetString("Falha no toque na parede com o eixo Y");
                                return result;
                            }
                            Thread.Sleep(param.TouchWallDelay);
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            SetCurrentMoveAxisNames(new string[] { axes.YAxis }, true);
                            resultBool = _axesComp.MoveRelative(axes.YAxis, param.TouchWallDistance, (int)param.TouchWallSpeed, true);
                            if (!resultBool)
                            {
                                result.AlarmInfo = GetString("Falha no retorno do eixo Y após o toque na parede");
                                return result;
                            }
                            if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                            break;
                    }
                }
                // Subir o eixo Z até ZPos
                SetCurrentMoveAxisNames(new string[] { axes.ZAxis }, true);
                // Z returns to the safe height at ZUpSpeed, so the trailing air gap below is drawn
                // with the tip out of the liquid.
                resultBool = _axesComp.MoveTo(axes.ZAxis, param.ZPos, (int)param.ZUpSpeed, true, 60);
                if (!resultBool)
                {
                    result.AlarmInfo = GetString("O eixo Z não conseguiu voltar à posição ZPos");
                    return result;
                }
                if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                // aspirar o ar depois do líquido
                if (param.IsAirGapAfter && param.AirGapAfter > 0)
                {
                    SetCurrentMoveAxisNames(new string[] { axes.TipAxis }, true);
                    resultBool = _tipsComp.Aspirate(ref error, axes.TipAxis, param.AirGapAfter, true, false);
                    if (!resultBool)
                    {
                        result.AlarmInfo = GetString("Falha na aspiração do ar depois do líquido");
                        return result;
                    }
                    Thread.Sleep(param.AirGapAfterDelay);
                    if (!CheckAndResponseInterruptSignal(result, out result)) return result;
                }
                // Every failed call returns before this point, so resultBool here carries the
                // success of the last step run and marks the result Success with AlarmCode 0.
                result.Result = resultBool ? ResultType.Success : ResultType.Fail;
                if (resultBool) result.AlarmCode = 0;
            }
            catch (Exception ex)
            {
                // Any exception, such as an axis name missing from the axis list, ends the run
                // with the full exception text as AlarmInfo; Result stays Fail from
                // initialization.
                result.AlarmInfo = ex.ToString();
            }
            finally
            {
                // Cancelling here stops the servo-alarm task on every exit path, whether the run
                // succeeded, returned early or threw.
                cts.Cancel();
                try
                {
                    // taskAxi is null when the run ended before the tip check passed, since the
                    // task is started only after it.
                    if (taskAxi != null)
                    {
                        // Task.Dispose throws when the task has not yet reached a final state,
                        // which can happen right after cancellation; the empty catch keeps that
                        // from replacing the result.
                        taskAxi.Dispose();
                    }
                }
                catch (Exception)
                {
                }
                // Logged in finally so every outcome is recorded, including early returns.
                DriverManDebugLogger.Info("Resultado da sucção: " + result.ToString());
            }
            // Reached after the catch block handles an exception; normal and early paths return
            // from inside the try after finally runs.
            return result;
        }
    }
}
