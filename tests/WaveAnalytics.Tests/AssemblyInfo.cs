using Xunit;

// CommissioningValidation keeps its lists in static fields and the SQL code reads the working directory
[assembly: CollectionBehavior(DisableTestParallelization = true)]
