/*
 * Periodic service that, on each run, has the sync controller fetch new appointments and orders
 * for the current service tech; its start and stop steps do nothing and report success.
 */
using Common.PeriodicServices;
using System;
using System.Threading.Tasks;
using Common.Sync;

namespace Common.Helpers
{
public class NewAppointmentAndOrderGetService : PeriodicService
{
private static NewAppointmentAndOrderGetService _instance;
public NewAppointmentAndOrderGetService() : base()
{
ServiceName = "New Appointment And Order Service";
}
/// <summary>
/// Created lazily on first access and reused on later calls.
/// </summary>
public static NewAppointmentAndOrderGetService Instance => _instance ?? (_instance = new NewAppointmentAndOrderGetService());

public override bool IsAbleToRun => true;

protected override Task<bool> StartAction()
{
return Task.FromResult(true);
}

protected override Task<bool> StopAction()
{
return Task.FromResult(true);
}

protected override async Task RunAction()
{
await SyncDataController.Instance.RunAppointmentOrderGetService(CurrentServiceTechId);
}
}
}
