/*
 * A crop business object that links to a ContaContabilBO as its ContaCmv; assigning the same
 * instance again raises nothing.
 */
using Domain.ContabilidadeGerencial;
using Infra.repositorios.repUtils;

namespace Domain.Agricultura
{
  public class CulturaBO : BasicBO
  {
    private ContaContabilBO contaCmv;
    public ContaContabilBO ContaCmv { get => contaCmv; set { if (contaCmv == value) return; contaCmv = value; OnPropertyChanged(PropertyNames.ContaCmv); } }
  }
}
