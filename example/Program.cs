using InteropAssembly;

// dotnet run --project example -- 7 2 Div
Console.WriteLine(LabVIEWExports.Perform_Math(double.Parse(args[0]), double.Parse(args[1]), Enum.Parse<Operation>(args[2])));
