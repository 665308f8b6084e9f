// Stand-in for the visitors API server, which cannot be had here.
using VisitorsApi;

ApiServer.Create(args).Run();
