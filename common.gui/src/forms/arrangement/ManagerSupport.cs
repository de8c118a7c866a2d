namespace TorreNia.LanveMex.common.gui.forms.arrangement
{
    /// <summary>
    /// ManagerSupport contains useful methods to help discover GUI managers and/or arrangers.
    /// </summary>
    /// <remarks>
    /// To initialize a form to receive a master manager inform:
    /// <code>
    ///			form.ParentHandle = ManagerSupport.GetDefaultManagerFactory().MasterManagerHandle;
    /// </code>
    /// To initialize a form to receive a manager of a determined type:
    /// <code>
    ///			formParent.ParentHandle = ManagerSupport.GetDefaultManagerFactory().GetManager(typeof(MouseObserverManager));
    /// </code>
    /// </remarks>
    public class ManagerSupport
    {
        /// <summary>
        /// Needed to set a new factory.
        /// (needed to allow MasterManager to be recreated)
        /// </summary>
        public static IManagerFactory m_factory;

        /// <summary>
        /// This static constructor alows the m_factory to be set
        /// to a manager factory instance by using ManagerSupport class.
        /// It has to be a static constructor to be able to set the
        /// manager factory in all instances of ManagerSupport.
        /// </summary>
        static ManagerSupport()
        {
            // Uses the same lock object as SetDefaultManagerFactory, so a swap never interleaves
            // with the initial assignment.
            lock (typeof(ManagerSupport))
            {
                m_factory = new ManagerFactory();
            }
        }

        /// <summary>
        /// Replaces the process-wide factory and returns the previous one so the caller can restore
        /// it. A null factory is stored as given.
        /// </summary>
        public static IManagerFactory SetDefaultManagerFactory(IManagerFactory factory)
        {
            IManagerFactory oldFactory;
            lock (typeof(ManagerSupport))
            {
                oldFactory = m_factory;
                m_factory = factory;
            }
            return oldFactory;
        }

        /// <summary>
        /// Returns the default factory to be able to access masterManager and othe managers.
        /// </summary>
        /// <returns></returns>
        public static IManagerFactory GetDefaultManagerFactory()
        {
            // Read without the lock; a reference read is atomic, so a caller sees either the old
            // or the new factory, never a mix.
            return m_factory;
        }
    }
}
