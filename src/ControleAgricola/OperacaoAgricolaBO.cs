/*
 * An agricultural operation business object holding an optional integer CodigoNuntec; null means
 * no code was set.
 */
using Infra.repositorios.repUtils;

namespace Domain.ControleAgricola
{
  public class OperacaoAgricolaBO : BasicBO
  {
    private int? codigoNuntec;
    public int? CodigoNuntec { get => codigoNuntec; set { if (codigoNuntec == value) return; codigoNuntec = value; OnPropertyChanged(PropertyNames.CodigoNuntec); } }
  }
}
