// Starts the stand-in QfPay OpenAPI server: dotnet run -- --urls http://127.0.0.1:5080 --AppCode <code> --Key <key>
Sellaro.QfPay.Stubs.QfPayServer.Create(args).Run();
