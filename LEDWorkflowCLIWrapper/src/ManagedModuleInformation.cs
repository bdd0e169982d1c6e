using System;

public class ManagedModuleInformation
{
    // 0 - Invalid, Non Zero Positive Numbers - Valid, Module ID
    public int ModuleId;
    // Null, Empty String or Valid String - "H1T50T0003"
    public string ProjectNumber;
    // Null, Empty String or Valid String - "2019-09-09T00:00:00Z"
    public string ProductionDate;

    public ManagedModuleInformation(int moduleId, string projectNumber, string productionDate)
    {
        ModuleId = moduleId;
        ProjectNumber = projectNumber;
        ProductionDate = productionDate;
    }

    public ManagedModuleInformation()
    {
        ModuleId = 0;
        string EmptyString = "";
        ProductionDate = EmptyString;
        ProjectNumber = EmptyString;

    }
}
