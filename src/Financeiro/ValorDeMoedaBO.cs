/*
 * Holds a currency's selling value on a given date. Each of the two properties raises a change
 * notice only when its value actually changes.
 */
using System;
using Infra.repositorios.repUtils;

namespace Domain.Financeiro
{
  public class ValorDeMoedaBO : BasicBO
  {
    private DateTime data;
    public DateTime Data { get => data; set { if (data == value) return; data = value; OnPropertyChanged(PropertyNames.Data); } }

    private decimal valorVenda;
    public decimal ValorVenda { get => valorVenda; set { if (valorVenda == value) return; valorVenda = value; OnPropertyChanged(PropertyNames.ValorVenda); } }
  }
}
