using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

[Serializable]
public class StageData {
    public string id;						// 关卡ID
    public StageType stageType;				// 模式
    public int monsterNum;					// 全关卡敌人总数
    public float[] monsterAppearInterval;	// 小关敌人每波出现间隔时间
    public string[] monsterRandID;			// 敌人ID
    public int[] maxNumPerWave;				// 每波敌人数量
    public int[] maxRefreshTimePerWave;		// 每波刷新次数
    public int maxNumPerBigWave;			// 每个大波刷新敌人数量
    public int refreshNumPerBigWave;		// 每个大波刷新次数
    public float[] bossAppearInterval;		// boss出现时间
    public string[] bossRandID;				// bossID
    public int[] speedUpNode;				// 加速点
    public float speedUpScale;				// 加速倍速

    //解锁条件
    public int openCondition;				// 解锁模式
    public int openConditionNum;			// 需求数值
    public int unlockPrice;					// 解锁价格
    public StepDemandType stepDemandType;
    public int stepDemandNum;
    //通关奖励
    public int firstFinishReward;			// 首次通关获得奖励
    // 悬崖关结束条件
    public int limitTime;					// 生存时间
    public int limitDistance;				// 行走距离
    //场景
    public string scene;					// 场景
    public string logo;						// 挂件
    //特殊处理
    public float healthIntervalTime;		// 恢复生命间隔时间
    public float additiveHealth;			// 恢复生命值
    public float additiveIntervalTime;		// 恢复生命间隔时间递增
    public float additiveScale;				// 恢复生命值递增
    public float speedIntervalTime;			// 增加配速间隔时间
    public float additiveSpeed;				// 增加配速
    public float additiveSpeedIntervalTime;	// 增加配速间隔时间递增
    public float additiveSpeedScale;		// 增加配速递增
    public float maxAdditiveSpeed;			// 配速最大值
    public float additiveCoin;				// 增加收获
    public float coinIntervalTime;			// 增加收获间隔时间
    public float additiveCoinScale;			// 增加收获递增
    public float additiveCoinIntervalTime;	// 增加收获间隔时间递增
    public float maxAdditiveCoin;			// 收获最大值
}
