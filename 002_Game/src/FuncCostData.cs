/*
 * Accumulates timings of repeated code runs. Each Start and End pair measures real time in
 * milliseconds and adds it to a total, a count, the maximum and minimum, and at most one of three
 * slow-call buckets. ShowCostData logs either the total alone or the full breakdown, then resets
 * every counter for the next batch.
 */
using Game.UI;
using UnityEngine;

namespace Game
{
    public class FuncCostData
    {
        private string doFuncName = "";//执行的方法名
        private float allCostTime = 0;//执行的总消耗时间
        private int doNum = 0;//执行的总个数
        private float maxCostTime = 0;
        private float minCostTime = 0;

        private float startTime = 0;
        private bool isStart = false;

        //消耗大于该时间的次数
        private float threeMSNum = 0;
        private float fourMSNum = 0;
        private float fiveMSNum = 0;
        private bool isSimpleOutput = true;
        public FuncCostData(string funcName,bool isSimple = true)
        {
            doFuncName = funcName;
            isSimpleOutput = isSimple;
        }

        public void Start()
        {
            startTime = Time.realtimeSinceStartup;
            isStart = true;
        }

        public void End()
        {
            // End without a prior Start is ignored. End clears isStart, so a second End is not
            // counted twice.
            if(isStart)
            {
                float tmpEndTime = (Time.realtimeSinceStartup - startTime)*1000;
                doNum++;
                allCostTime += tmpEndTime;
                if (tmpEndTime > maxCostTime)
                {
                    maxCostTime = tmpEndTime;
                }
                // The first sample always sets the minimum, since minCostTime starts at zero.
                if (doNum == 1 || tmpEndTime < minCostTime)
                {
                    minCostTime = tmpEndTime;
                }

                // Each call lands in at most one bucket, the highest it reaches: a 4.5 ms call
                // counts only toward fourMSNum, and a 2 ms call counts toward none.
                if (tmpEndTime >= 5)
                {
                    fiveMSNum += 1;
                }else if (tmpEndTime >= 4)
                {
                    fourMSNum += 1;
                }else if (tmpEndTime >= 3)
                {
                    threeMSNum += 1;
                }

                isStart = false;

            }
        }

        public void ShowCostData()
        {
            if(!isSimpleOutput)
            {
                MyLog.Log.Invoke(doFuncName + "耗时详情：");
                // The total is printed in seconds, while the average and extremes are in
                // milliseconds. Because the bucket fields are floats, the percentages use float
                // division.
                MyLog.Log.Invoke(doFuncName +"总共耗时:" + allCostTime/1000 + "秒");
                MyLog.Log.Invoke(doFuncName +"平均耗时:" + (doNum == 0 ? 0 : allCostTime / doNum));
                MyLog.Log.Invoke(doFuncName +"最大耗时:" + maxCostTime);
                MyLog.Log.Invoke(doFuncName +"最小耗时:" + minCostTime);
                if (doNum > 0)
                {
                    MyLog.Log.Invoke(doFuncName + "执行次数:" + doNum);
                    MyLog.Log.Invoke(doFuncName + "执行大于3毫秒次数:" + threeMSNum + "执行大于3毫秒比例:"  + threeMSNum / doNum * 100 + "%");
                    MyLog.Log.Invoke(doFuncName + "执行大于4毫秒次数:" + fourMSNum + "执行大于4毫秒比例:" + fourMSNum / doNum * 100 + "%");
                    MyLog.Log.Invoke(doFuncName + "执行大于5毫秒次数:" + fiveMSNum + "执行大于5毫秒比例:" + fiveMSNum / doNum * 100 + "%");
                }
            }
            else
            {
                MyLog.Log.Invoke(doFuncName+"耗时：" + allCostTime);

            }

            allCostTime = 0;
            doNum = 0;
            maxCostTime = 0;
            minCostTime = 0;
            startTime = 0;
            isStart = false;
            threeMSNum = fourMSNum = fiveMSNum = 0;
        }
    }
}
