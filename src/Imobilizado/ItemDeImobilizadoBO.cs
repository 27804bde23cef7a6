/*
 * Holds a fixed-asset item's optional CodigoNuntec, where null differs from 0, and whether the
 * item consumes fuel. Both setters raise a change notice only on a different value.
 */
using Infra.repositorios.repUtils;

namespace Domain.Imobilizado
{
  public class ItemDeImobilizadoBO : BasicBO
  {
    private int? codigoNuntec;
    public int? CodigoNuntec { get => codigoNuntec; set { if (codigoNuntec == value) return; codigoNuntec = value; OnPropertyChanged(PropertyNames.CodigoNuntec); } }

    private bool consomeCombustivel;
    public bool ConsomeCombustivel { get => consomeCombustivel; set { if (consomeCombustivel == value) return; consomeCombustivel = value; OnPropertyChanged(PropertyNames.ConsomeCombustivel); } }
  }
}
