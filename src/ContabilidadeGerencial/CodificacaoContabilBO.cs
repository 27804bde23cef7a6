/*
 * An accounting coding that holds a business unit id and, on the first read, loads the
 * UnidadeDeNegocioBO through the repository and caches it.
 */
using System;
using Infra.repositorios.repUtils;

namespace Domain.ContabilidadeGerencial
{
  public class CodificacaoContabilBO : BasicBO
  {
    private int? idUnidadeDeNegocio;
    /// <summary>
    /// Dropping the cached unit makes the next read load the unit for the new id.
    /// </summary>
    public int? IdUnidadeDeNegocio { get => idUnidadeDeNegocio; set { if (idUnidadeDeNegocio == value) return; idUnidadeDeNegocio = value; unidadeDeNegocio = null; OnPropertyChanged(PropertyNames.IdUnidadeDeNegocio); } }

    private UnidadeDeNegocioBO unidadeDeNegocio;
    public UnidadeDeNegocioBO UnidadeDeNegocio
    {
      get
      {
        // Without an id it returns null with no lookup; a lookup needs repositorio set and throws
        // when the unit isn't found.
        if (unidadeDeNegocio != null || !idUnidadeDeNegocio.HasValue) return unidadeDeNegocio;
        unidadeDeNegocio = repositorio.UnidadesDeNegocio.ConsultaUnidade(idUnidadeDeNegocio.Value);
        if (unidadeDeNegocio == null) throw new Exception($"Unidade de negócio {idUnidadeDeNegocio} não encontrada!");
        unidadeDeNegocio.Repositorio = unidadeDeNegocio.Repositorio ?? repositorio;
        return unidadeDeNegocio;
      }
    }
  }
}
