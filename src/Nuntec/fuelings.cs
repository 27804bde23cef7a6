/*
 * Shapes fueling records as plain settable properties. It holds a list of fuelings, each with ids,
 * a start time, meter readings and a nested pointing that holds a fuel id and an amount.
 */
using System;
using System.Collections.Generic;

namespace Domain.Nuntec
{
  // Os abastecimentos que o serviço web da Nuntec devolve.
  public class fuelings
  {
    public List<fueling> Itens { get; set; } = new List<fueling>();

    public class fueling
    {
      public int Id { get; set; }
      public DateTime StartAt { get; set; }
      public int VehicleId { get; set; }
      public int Station { get; set; }
      public int OperationId { get; set; }
      public decimal Hourmeter { get; set; }
      public decimal Odometer { get; set; }
      /// <summary>
      /// Not initialized, so it stays null until assigned.
      /// </summary>
      public pointing Pointing { get; set; }
    }

    public class pointing
    {
      public string FuelId { get; set; }
      public decimal Amount { get; set; }
    }
  }
}
