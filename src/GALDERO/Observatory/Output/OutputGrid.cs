namespace GALDERO.Observatory.Output
{
    /// <summary>
    /// A row of the host's grid (Basic UI); its properties are the grid's columns.
    /// </summary>
    public class OutputGrid
    {
        public string System { get; set; }
        public string Body { get; set; }
        public string Type { get; set; }
        public string Distance { get; set; }
        public string Value { get; set; }
        public string MaxValue { get; set; }
        public string WorthMapping { get; set; }
        public string Mapped { get; set; }
    }
}
