namespace QUATEZO
{
	/// <summary>
	/// Keeps the subject passed to SetController for use by derived Start and Update.
	/// </summary>
	public abstract class QUATEZOObserver
	{
		protected QUATEZO_Subject _kontroler;
		public void SetController(QUATEZO_Subject kontroler) { _kontroler = kontroler; }
        public abstract void Start();
        public abstract void Update();
    }
}
