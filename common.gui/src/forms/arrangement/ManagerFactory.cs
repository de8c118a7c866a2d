namespace TorreNia.LanveMex.common.gui.forms.arrangement
{
    /// <summary>
    /// Hands out the one manager of the process.
    /// </summary>
    class ManagerFactory : IManagerFactory
    {
        private Manager m_Manager = new Manager();

        public IManager GetManager()
        {
            return m_Manager;
        }
    }
}
