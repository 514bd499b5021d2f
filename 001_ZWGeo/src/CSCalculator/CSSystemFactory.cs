namespace CSCalculator
{
    public static class CSSystemFactory
    {
        /// <summary>
        /// Returns the system whose ToString equals text; an unknown text gives CSNullSystem.
        /// </summary>
        public static CSSystem FromText(string text)
        {
            CSSystem[] all = {
                new CS2000_15(), new CS2000_18(), new CS2000_21(), new CS2000_24(),
                new CS1965_1(), new CS1965_2(), new CS1965_3(), new CS1965_4(), new CS1965_5(),
                new CS1942_15(), new CS1942_21(), new CS1992(),
                new CSUTM_33(), new CSUTM_34(), new CSUTM_35() };
            foreach (CSSystem system in all)
            {
                if (system.ToString() == text)
                    return system;
            }
            return new CSNullSystem();
        }
    }
}
