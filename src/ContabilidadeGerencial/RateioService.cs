/*
 * Splits each origin amount by percentage across cost centres or service contracts and saves one
 * entry per origin. ExecutaRateio requires an existing agricultural year for the reference date
 * and throws otherwise, then stores the repository in a field that criaLancamento reads. All
 * entries are saved together with a single SubmitChanges.
 */
using System;
using System.Collections.Generic;
using Domain.interfaces;

namespace Domain.ContabilidadeGerencial
{
  public class RateioService
  {
    /// <summary>
    /// Assigned at the start of each ExecutaRateio call; criaLancamento relies on it being set
    /// first.
    /// </summary>
    private IRepositorio repositorio;

    public List<LancamentoContabilBO> ExecutaRateio(IRepositorio repositorio, DataTransfer.DTO.RateioDTO rateio)
    {
      this.repositorio = repositorio;

      var anoAgricola = this.repositorio.AnosAgricolas.ConsultaAno(rateio.DataDeReferencia);
      if (anoAgricola == null) throw new Exception("Ano não cadastrado!");
      // The year keeps its own repository when it has one and only receives this one otherwise.
      anoAgricola.Repositorio = anoAgricola.Repositorio ?? repositorio;
      rateio.IdAnoAgricola = anoAgricola.Id;

      var lancamentos = new List<LancamentoContabilBO>();
      foreach (var origem in rateio.Origens)
      {
        LancamentoContabilBO lancamento = this.criaLancamento(rateio, origem);
        lancamentos.Add(lancamento);
      }
      // Saving happens only after every entry is built, so an exception in criaLancamento leaves
      // nothing saved.
      this.repositorio.LancamentosContabeis.Salva(lancamentos);
      this.repositorio.SubmitChanges();

      return lancamentos;
    }

    private LancamentoContabilBO criaLancamento(DataTransfer.DTO.RateioDTO rateio, DataTransfer.DTO.RateioDTO.Origem origem)
    {
      LancamentoContabilBO lancamento = new LancamentoContabilBO()
      {
        DataReferencia = rateio.DataDeReferencia,
        Historico = "Rateio",
        IdAnoAgricola = rateio.IdAnoAgricola,
        IdEmpresa = rateio.IdEmpresa,
        IdOrigem = 0,
        Origem = "Rateio",
        Valor = Math.Abs(origem.ValorARatear),
        Repositorio = this.repositorio
      };

      LancamentoContabilBO.Partida partida = new LancamentoContabilBO.Partida()
      {
        IdCentroDeCustos = rateio.IdCentroDeCustos,
        IdUnidadeDeNegocios = rateio.IdUnidadeDeNegocio,
        IdContaContabil = origem.IdContaContabil,
        ValorCredito = origem.ValorARatear > 0M ? origem.ValorARatear : (decimal?)null,
        ValorDebito = origem.ValorARatear < 0 ? -origem.ValorARatear : (decimal?)null
      };
      lancamento.AdicionaPartida(partida);

      foreach (var destino in rateio.Destinos)
      {
        partida = new LancamentoContabilBO.Partida()
        {
          IdCentroDeCustos = destino.TipoDeDestino == 1 ? destino.IdDestino : (int?)null,
          IdContaContabil = origem.IdContaContabil,
          IdUnidadeDeNegocios = destino.IdUnidadeDeNegocio,
          IdVinculo = destino.TipoDeDestino != 1 ? destino.IdDestino : (int?)null,
          TipoDeVinculo = destino.TipoDeDestino == 1 ? null : "Contrato de serviços",
          ValorDebito = origem.ValorARatear > 0M ? Math.Round(origem.ValorARatear * (destino.Percentagem / 100M), 2) : (decimal?)null,
          ValorCredito = origem.ValorARatear < 0M ? Math.Round(-origem.ValorARatear * (destino.Percentagem / 100M), 2) : (decimal?)null
        };
        lancamento.AdicionaPartida(partida);
      }

      // Rounded shares may not add up to Valor, so the total goes to the destination side: debits
      // for a positive amount, credits for zero or negative.
      if (origem.ValorARatear > 0) lancamento.AjustaDebitos(lancamento.Valor.Value);
      else lancamento.AjustaCreditos(lancamento.Valor.Value);

      lancamento.RemovePartidasZeradas();

      return lancamento;
    }
  }
}
