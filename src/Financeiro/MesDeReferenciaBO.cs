/*
 * Holds a reference month and year as two plain integers, each raising a change notice only when
 * its value changes.
 */
using Infra.repositorios.repUtils;

namespace Domain.Financeiro
{
  public class MesDeReferenciaBO : BasicBO
  {
    private int mes;
    public int Mes { get => mes; set { if (mes == value) return; mes = value; OnPropertyChanged(PropertyNames.Mes); } }

    private int ano;
    public int Ano { get => ano; set { if (ano == value) return; ano = value; OnPropertyChanged(PropertyNames.Ano); } }
  }
}
