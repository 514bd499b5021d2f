/*
 * Keeps a list of observers and broadcasts Start and Update to each one in list order. Adding an
 * observer first gives it this subject as its controller.
 */
using System.Collections.Generic;

namespace QUATEZO
{
    public class QUATEZO_Subject
    {
        /// <summary>
        /// This list is never created here, so it must be assigned before AddObserver, Start or
        /// Update runs, or each of them throws NullReferenceException.
        /// </summary>
        public List<QUATEZOObserver> views;
        public void AddObserver(QUATEZOObserver view)
        {
            view.SetController(this);
            views.Add(view);
        }
        public void Start()
        {
            foreach (QUATEZOObserver view in views)
            {
                view.Start();
            }
        }
        public void Update()
        {
            foreach (QUATEZOObserver view in views)
            {
                view.Update();
            }
        }
    }
}
