/*
 * Provides two singleton bases, one for MonoBehaviour components and one for plain classes. It
 * also provides a component singleton that runs actions queued from any thread on the main thread
 * during Update. The component base finds an existing instance in the scene or creates a
 * GameObject to hold one, and calls Init on whichever instance becomes s_Instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Common
{
	//Mono的单态
	public class MonoSingleton<T> : MonoBehaviour where T:MonoSingleton<T>
	{
		protected static T s_Instance = null;

		public static T Instance
		{
			get
			{
				// Returns null outside play mode, so access in edit mode neither searches the
				// scene nor creates objects.
				if(!Application.isPlaying)
				{
	                return null;
				}
				if(s_Instance == null)
				{
					s_Instance = FindObjectOfType<T>() as T;
					if (s_Instance == null)
					{
						// AddComponent runs the new component's Awake immediately, which assigns
						// s_Instance and calls Init, so the return below sees it.
						new GameObject("Singleton of " + typeof(T)).AddComponent<T>();
					}
                    else
                    {
                        s_Instance.Init();
                    }
				}
				return s_Instance;
			}
		}
		
		/// <summary>
		/// A later copy whose Awake runs after s_Instance is already set is left alone and never
		/// initialised.
		/// </summary>
		protected void Awake()
		{
			if(s_Instance == null)
			{
				s_Instance = this as T;
				this.Init();
			}
		}

        protected virtual void Init()
        {
        }
	}

    public class Singleton<T> where T : Singleton<T>,new()
    {
        static object mLockObj = new object();

        private static T mInstance;
        protected Singleton() 
        {
            // Init is virtual and called from the base constructor, so a derived Init runs before
            // the derived constructor's own body.
            Init();
        }

        protected virtual void Init() { }

        public static T Instance
        {
            get 
            {
                // Double-checked locking: the unlocked test skips the lock once the instance
                // exists, and the locked test stops two threads from each creating one.
                if (mInstance == null)
				{
					lock(mLockObj)
					{
						if (mInstance == null)
						{
							mInstance = new T();
						}
					}
                }
                return mInstance;
            }
        }
    }

    /// <summary>
    /// 线程间调用 
    /// </summary>
    public class ThreadCrossHelper : MonoSingleton<ThreadCrossHelper>
    {
        class DelayedItem
        {
            public Action CurrentAction { get; set; }
            public DateTime Time { get; set; }
        }

        /// <summary>
        /// 存储需要由主线程执行的函数
        /// </summary>
        private List<DelayedItem> _actionList;

        protected override void Init()
        {
            base.Init();
            // Kept across scene loads so that queued actions are not lost.
            DontDestroyOnLoad(gameObject);
            _actionList = new List<DelayedItem>();
        }

        /// <summary>
        /// 逐帧检查存储的函数，如果有函数，则执行这个函数
        /// </summary>
        private void Update()
        {
            lock (_actionList)
            {
                // Walking backwards lets RemoveAt drop an entry without shifting entries not yet
                // visited. An action queued from inside a running action is appended past i, so it
                // waits for the next frame.
                for (int i = _actionList.Count - 1; i >= 0; i--)
                {
                    if (_actionList[i].Time <= DateTime.Now)
                    {
                        _actionList[i].CurrentAction();
                        _actionList.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// 添加要由主线程执行的函数
        /// </summary>
        /// <param name="action">函数</param>
        /// <param name="delay">延迟执行时间</param>
        public void ExecuteOnMainThread(Action action, float delay = 0f)
        {
            lock (_actionList)
            {
                // With delay 0 the time is now, so the action runs in the next Update; a delay of
                // 2 waits at least two seconds.
                DelayedItem item = new DelayedItem
                {
                    CurrentAction = action,
                    Time = DateTime.Now.AddSeconds(delay)
                };
                _actionList.Add(item);
            }
        }
    }
}
