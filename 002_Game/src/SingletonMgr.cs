/*
 * Registry of singletons: AddSingleton pushes onto a stack and ClearAddReleases pops them all, so
 * ClearSingleton runs in reverse registration order and the stack ends empty.
 */
using System.Collections.Generic;

namespace Game
{
    public class SingletonMgr : Singleton<SingletonMgr>
    {
        public Stack<ISingleton>     singletons = new Stack<ISingleton>();
        
        public void AddSingleton(ISingleton singleton)
        {
            this.singletons.Push(singleton);
            return;
        }
                
        public void ClearAddReleases()
        {
            while (this.singletons.Count > 0)
            {
                this.singletons.Pop().ClearSingleton();
            }
            
            return;
        }
    }
}
