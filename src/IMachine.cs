using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using static System.Threading.Thread;

namespace DriverLib.Engine
{
    /// <summary>
    /// 机器类 param 入参不含 任务序号  新版本
    /// </summary>
    public interface IMachine : IDisposable
    {
        //初始化
        HxResult Initialize();

        //连接
        HxResult Connect();

        //释放
        HxResult ManualDispose();

        /// <summary>
        /// 使用 <see cref="HomeMParam"/> 类
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        HxResult Home(HomeMParam param);

        /// <summary>
        /// Z归零
        /// </summary>
        /// <param name="armId"></param>
        /// <returns></returns>
        HxResult HomeZ(int armId);


        /// <summary>
        ///中断 控制
        /// </summary>
        /// <param name="interruptCammand"></param>
        /// <param name="isImmediatelyPause">立即暂停</param>
        /// <returns></returns>
        HxResult Interrupt(int interruptCammand, bool isImmediatelyPause=false,double timeoutSeconds=30);


        /// <summary>
        /// 装Tips 
        /// 使用<see cref="LoadTipsMParam"/>类
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        HxResult LoadTip(LoadTipsMParam param);

        /// <summary>
        /// 装Tips X1
        /// 使用<see cref="LoadTipsMParamWH"/>类
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
                HxResult LoadTip(LoadTipsMParamWH param);

        /// <summary>
        /// 装Tips T200
        /// 使用<see cref="LoadTipsMParamSH"/>类
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        HxResult LoadTip(LoadTipsMParamSH param);


        /// <summary>
        /// 脱Tips
        /// 使用<see cref="UnloadTipsMParam"/>类
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        HxResult UnloadTip(UnloadTipsMParam param);

        /// <summary>
        /// 脱Tips X1
        /// 使用<see cref="UnloadTipsMParamWH"/>类
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        HxResult UnloadTip(UnloadTipsMParamWH param);

        /// <summary>
        /// 脱Tips T200
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        HxResult UnloadTip(UnloadTipsMParamSH param);


        /// <summary>
        /// 吸液
        /// 使用<see cref="AspirateMParam"/>类
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        HxResult Aspirate(AspirateMParam param);

        /// <summary>
        /// 吸液 X1
        /// 使用<see cref="AspirateMParamWH"/>类
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        HxResult Aspirate(AspirateMParamWH param);

        /// <summary>
        /// 吸液 T200
        /// 使用<see cref="AspirateMParamSH"/>类
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        HxResult Aspirate(AspirateMParamSH param);


        /// <summary>
        /// 排液
        /// 使用<see cref="DispenseMParam"/>类
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        HxResult Dispense(DispenseMParam param);

        /// <summary>
        /// 排液 X1
        /// 使用<see cref="DispenseMParamWH"/>类
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        HxResult Dispense(DispenseMParamWH param);

        /// <summary>
        /// 排液 T200
        /// 使用<see cref="DispenseMParamSH"/>类
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        HxResult Dispense(DispenseMParamSH param);


        /// <summary>
        /// 混匀
        /// 使用<see cref="MixMParam"/>类
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        HxResult Mix(MixMParam param);

        /// <summary>
        /// 混匀 X1
        /// 使用<see cref="MixMParamWH"/>类
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        HxResult Mix(MixMParamWH param);

        /// <summary>
        /// 混匀 T200
        /// 使用<see cref="MixMParamSH"/>类
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        HxResult Mix(MixMParamSH param);

        /// <summary>
        /// 测距
        /// </summary>
        /// <returns></returns>
        HxResult DistanceMeasure();

        /// <summary>
        /// 测距
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        HxResult DistanceMeasure(UltrasonicMParam param);

        /// <summary>
        /// 单甩/甩干 点操作 
        /// </summary>
        /// <param name="param">X1 超声</param>
        /// <returns></returns>
        HxResult Choice(ChoiceMParam param);

        /// <summary>
        /// 单甩/甩干 点操作 
        /// </summary>
        /// <param name="param">X1 流通杯</param>
        /// <returns></returns>
        HxResult Choice(ChoiceMParamWH param);

        /// <summary>
        /// 单甩/甩干 点操作 
        /// </summary>
        /// <param name="param">T200</param>
        /// <returns></returns>
        HxResult Choice(ChoiceMParamSH param);

        /// <summary>
        /// 批量 2~6 甩
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        HxResult MultiChoice(ChoiceByArrayMParamSH param);

        /// <summary>
        /// 包被
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        HxResult Coating(CoatingMParam param);

        /// <summary>
        /// 包被
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        HxResult Coating(CoatingMParamWH param);

        /// <summary>
        /// 搬运 Transfer
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        HxResult Transfer(GripTransportMParam param);

        /// <summary>
        /// 取 Source
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        HxResult Pick(GripTransportMParam param);

        /// <summary>
        /// 放 Destination   
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        HxResult Place(GripTransportMParam param);

        /// <summary>
        /// X5 单臂移动     
        /// </summary>
        /// <param name="armId">1、左臂；2，右臂</param>
        /// <returns></returns>
        HxResult Move(float x, float y);
        /// <summary>
        /// Overload naming the arm explicitly: 1 is the left arm and 2 the right, as the doc
        /// comment above states.
        /// </summary>
        HxResult Move(float x, float y, int armId);

        /// <summary>
        /// 状态灯稳定模式/故障/报警
        /// </summary>
        /// <param name="status">0:灭  1：绿色稳定常亮   2：黄色常亮  3：黄色快闪  4：闪绿  
        /// 5：红色常亮 6：红色快闪(此项作废，默认支持闪烁）
        /// </param>
        /// <returns></returns>
        HxResult StatusLamp(int status);


        /// <summary>
        /// 底照灯, FL protection lamp of X5
        /// </summary>
        /// <param name="status">0:灭  1：亮</param>
        /// <param name="id">X5不用</param>
        /// <returns></returns>
        HxResult Floodlight(int status,int id=1);
        /// <summary>
        /// Follows the same 0 off and 1 on status convention as Floodlight, with id defaulting to
        /// 1.
        /// </summary>
        HxResult SterilizingLamp(int status, int id = 1);


        /// <summary>
        /// 风淋灯， FFU
        /// </summary>
        /// <param name="status">0:停止  1：启动</param>
        /// <returns></returns>
        HxResult FFU(int status);

        /// <summary>
        /// 档位设置
        /// </summary>
        /// <param name="speed">X1系列 最大2000</param>
        /// <returns></returns>
        HxResult FFUSpeed(int speed);

        /// <summary>
        /// 风速测量
        /// </summary>
        /// <param name="id">风速设备地址</param>
        /// <returns></returns>
        HxResult Anemograph(int id=1); 

    }

}
