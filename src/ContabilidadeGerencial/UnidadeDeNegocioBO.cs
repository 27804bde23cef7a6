/*
 * Holds a business unit with a name, an active flag and an optional parent unit. The parent is
 * loaded lazily from the repository by IdUnidadeMae and cached; changing the id drops the cache
 * and notifies UnidadeMae as well. Atualiza copies the DTO values, including TimeStamp.
 */
using System;
using DataTransfer.DTO;
using Infra.repositorios.repUtils;

namespace Domain.ContabilidadeGerencial
{
  public class UnidadeDeNegocioBO : BasicBO
  {
    private int? idUnidadeMae;
    private UnidadeDeNegocioBO unidadeMae;

    private string _nome;
    public string Nome
    {
      get => _nome;
      set
      {
        if (string.Equals(_nome, value, StringComparison.Ordinal))
          return;

        _nome = value;

        OnPropertyChanged(PropertyNames.Nome);
      }
    }

    public int? IdUnidadeMae
    {
      get => idUnidadeMae;
      set
      {
        if (idUnidadeMae == value)
          return;

        idUnidadeMae = value;
        // Dropping the cached parent makes the next read of UnidadeMae load the unit for the new
        // id.
        unidadeMae = null;

        OnPropertyChanged(PropertyNames.UnidadeMae);
        OnPropertyChanged(PropertyNames.IdUnidadeMae);
      }
    }

    private bool _ativa;
    public bool Ativa
    {
      get => _ativa;
      set
      {
        if (_ativa == value)
          return;

        _ativa = value;

        OnPropertyChanged(PropertyNames.Ativa);
      }
    }

    public UnidadeDeNegocioBO UnidadeMae
    {
      get
      {
        if (unidadeMae != null)
          return unidadeMae;

        if (!idUnidadeMae.HasValue)
          return null;

        // The lookup result is not cached on failure, so each read retries and throws again while
        // the unit is missing.
        unidadeMae = repositorio.UnidadesDeNegocio.ConsultaUnidade(idUnidadeMae.Value);
        if (unidadeMae == null)
          throw new Exception(string.Format("Unidade mãe {0} não encontrada!", idUnidadeMae));

        // The parent inherits this repository when it has none, so reading its own UnidadeMae can
        // walk further up the chain.
        unidadeMae.repositorio = unidadeMae.repositorio ?? repositorio;

        return unidadeMae;
      }
    }

    public void Atualiza(UnidadeDeNegocioDTO unidadeDTO)
    {
      this.Ativa = unidadeDTO.Ativa;
      this.IdUnidadeMae = unidadeDTO.IdUnidadeMae;
      this.Nome = unidadeDTO.Nome;
      this.TimeStamp = unidadeDTO.TimeStamp;
    }
  }
}
