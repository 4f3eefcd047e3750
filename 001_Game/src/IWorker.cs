/*
 * Thread worker contract: exit flag, data slot, OnProUpdate and OnAfterUpdate hooks, plus close
 * and error callbacks.
 */
using System;

namespace Game
{
    //线程接口 用于封装一次线程执行
    public interface IWorker
    {
        bool willExit { get; set; }

        object data { get; set; }

        void OnClose();

        void OnProUpdate();

        void OnAfterUpdate();

        void OnExcTaskError(ITask task, Exception e);

        void OnError(string name, Exception e);
    }
}
