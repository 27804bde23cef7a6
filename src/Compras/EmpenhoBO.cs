/*
 * A commitment business object with a validity period and separate decimal balances for parts and
 * for services. Its setters raise PropertyChanged only on change. Nothing here checks that the end
 * date falls after the start date or that the balances stay non-negative.
 */
using System;
using Infra.repositorios.repUtils;

namespace Domain.Compras
{
  public class EmpenhoBO : BasicBO
  {
    private DateTime dataInicioVigencia;
    public DateTime DataInicioVigencia { get => dataInicioVigencia; set { if (dataInicioVigencia == value) return; dataInicioVigencia = value; OnPropertyChanged(PropertyNames.DataInicioVigencia); } }

    private DateTime dataTerminoVigencia;
    public DateTime DataTerminoVigencia { get => dataTerminoVigencia; set { if (dataTerminoVigencia == value) return; dataTerminoVigencia = value; OnPropertyChanged(PropertyNames.DataTerminoVigencia); } }

    private decimal saldoPecas;
    public decimal SaldoPecas { get => saldoPecas; set { if (saldoPecas == value) return; saldoPecas = value; OnPropertyChanged(PropertyNames.SaldoPecas); } }

    private decimal saldoServicos;
    public decimal SaldoServicos { get => saldoServicos; set { if (saldoServicos == value) return; saldoServicos = value; OnPropertyChanged(PropertyNames.SaldoServicos); } }
  }
}
