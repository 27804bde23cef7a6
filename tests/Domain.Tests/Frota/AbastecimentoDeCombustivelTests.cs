/*
 * Checks AbastecimentoDeCombustivelBuilder converting fuel records from two sources, Nuntec
 * fueling batches and CTASmart envelopes, into fuel stock movements. The constructor stubs every
 * lookup the tests rely on: session user, agricultural year, stock items, active fixed assets,
 * storage places, operations and operators; Nuntec records match these by Nuntec code, while
 * CTASmart vehicle, station and driver codes match ids. Nuntec input is all-or-nothing, throwing
 * one message that lists every missing registration, while CTASmart input keeps the valid records
 * and writes a status for each dated record back into the envelope's payload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CTASmartClient;
using Domain.Administracao;
using Domain.ContabilidadeGerencial;
using Domain.ControleAgricola;
using Domain.Estoques;
using Domain.Frota;
using Domain.Imobilizado;
using Domain.interfaces;
using Domain.Nuntec;
using NSubstitute;
using Xunit;

namespace Domain.Tests.Frota
{
  public class AbastecimentoDeCombustivelTests
  {
    private readonly IRepositorio repositorio = Substitute.For<IRepositorio>();

    public AbastecimentoDeCombustivelTests()
    {
      repositorio.Usuarios.ConsultaUsuarioDaSessao().Returns(new UsuarioBO { Id = 5 });
      // Only dates in 2026 resolve to year 26, so the 2025 records in later tests fail the year
      // check.
      repositorio.AnosAgricolas.ConsultaAno(Arg.Is<DateTime>(d => d.Year == 2026)).Returns(new AnoAgricolaBO { Id = 26 });
      // Items 100 and 102 share Nuntec code 1 and the builder is expected to pick 100; item 101
      // carries no fuel data.
      repositorio.ItensDeEstoque.Lista().Returns(new List<ItemDeEstoqueBO>
      {
        new ItemDeEstoqueBO { Id = 100, InfoCombustivel = new ItemDeEstoqueBO.DadosDeCombustivel { CodigoNuntec = 1 } },
        new ItemDeEstoqueBO { Id = 102, InfoCombustivel = new ItemDeEstoqueBO.DadosDeCombustivel { CodigoNuntec = 1 } },
        new ItemDeEstoqueBO { Id = 101 }
      });
      // Asset 200 is the only one flagged as consuming fuel; 201 is active but is still reported
      // as not registered in the CTASmart test.
      repositorio.ItensDoImobilizado.ListaItensAtivos().Returns(new List<ItemDeImobilizadoBO>
      {
        new ItemDeImobilizadoBO { Id = 200, CodigoNuntec = 20, ConsomeCombustivel = true },
        new ItemDeImobilizadoBO { Id = 201, CodigoNuntec = 21 }
      });
      repositorio.LocaisDeArmazenagem.ListaLocais().Returns(new List<LocalDeArmazenagemBO> { new LocalDeArmazenagemBO { Id = 300, CodigoNuntec = 30, ArmazenaCombustivel = true } });
      repositorio.OperacoesAgricolas.Lista().Returns(new List<OperacaoAgricolaBO> { new OperacaoAgricolaBO { Id = 400, CodigoNuntec = 40 } });
      repositorio.Operadores.ListaOperadores().Returns(new List<OperadorBO> { new OperadorBO { Id = 500 } });
    }

    /// <summary>
    /// Defaults point at fuel 1, vehicle 20 and station 30, operation 0 stands for none, and every
    /// fueling draws 52.5.
    /// </summary>
    private static fuelings.fueling abastecimento(int id, DateTime inicio, string combustivel = "1", int veiculo = 20, int posto = 30, int operacao = 0, decimal horimetro = 0M, decimal odometro = 0M) =>
      new fuelings.fueling
      {
        Id = id, StartAt = inicio, VehicleId = veiculo, Station = posto, OperationId = operacao, Hourmeter = horimetro, Odometer = odometro,
        Pointing = new fuelings.pointing { FuelId = combustivel, Amount = 52.5M }
      };

    [Fact]
    public void Nuntec_torna_cada_abastecimento_uma_saida_de_combustivel_em_ordem_de_inicio()
    {
      // The fuelings are added out of order so the test can check sorting by start time.
      var nuntec = new fuelings
      {
        Itens =
        {
          abastecimento(2, new DateTime(2026, 6, 2, 7, 45, 0), odometro: 15420.8M),
          abastecimento(1, new DateTime(2026, 6, 1, 16, 10, 0), operacao: 40, horimetro: 1234.6M, odometro: 99M)
        }
      };

      var abastecimentos = new AbastecimentoDeCombustivelBuilder(repositorio).Build(nuntec);

      Assert.Equal(new[] { 1, 2 }, abastecimentos.Select(a => a.IdOrigem));
      var primeiro = abastecimentos[0];
      Assert.Equal(new DateTime(2026, 6, 1, 16, 10, 0), primeiro.DataEHora);
      Assert.Equal(new DateTime(2026, 6, 1), primeiro.DataReferencia);
      // The first fueling has both meters and yields its hourmeter with the fraction dropped,
      // 1234.6 to 1234; the second has hourmeter 0 and takes its odometer instead, 15420.8 to
      // 15420.
      Assert.Equal(new[] { 1234M, 15420M }, abastecimentos.Select(a => a.HorimetroOdometro));
      // A Nuntec fueling is recorded as an outflow, so the amount is negated.
      Assert.Equal(-52.5M, primeiro.Quantidade);
      Assert.Equal(new[] { 26, 100, 200, 300, 5 }, new[] { primeiro.IdAnoAgricola, primeiro.IdItemDeEstoque, primeiro.IdItemDeImobilizado, primeiro.IdLocalDeArmazenagem, primeiro.IdUsuario });
      // Operation code 40 maps to 400, while code 0 leaves the operation null.
      Assert.Equal(new int?[] { 400, null }, abastecimentos.Select(a => a.IdOperacao));
      Assert.Equal("Nuntec", primeiro.Origem);
      Assert.Same(repositorio, primeiro.Repositorio);
      // An empty batch yields an empty list rather than an error.
      Assert.Empty(new AbastecimentoDeCombustivelBuilder(repositorio).Build(new fuelings()));
    }

    [Fact]
    public void Nuntec_recusa_o_lote_inteiro_listando_cada_cadastro_que_falta()
    {
      // Fueling 9 is fully valid, so it adds no message, yet the batch still fails.
      var nuntec = new fuelings
      {
        Itens =
        {
          abastecimento(7, new DateTime(2025, 12, 31, 8, 0, 0), combustivel: "9", veiculo: 22),
          abastecimento(8, new DateTime(2026, 1, 2, 8, 0, 0), posto: 31, operacao: 41),
          abastecimento(9, new DateTime(2026, 1, 3, 8, 0, 0))
        }
      };

      var erro = Assert.Throws<Exception>(() => new AbastecimentoDeCombustivelBuilder(repositorio).Build(nuntec));

      // Messages follow fueling order and, within a fueling, the year, stock item, vehicle,
      // location and operation checks.
      Assert.Equal(new[]
      {
        "Fueling id 7: Ano exercício relativo a 31/12/2025 não cadastrado",
        "Fueling id 7: Item de estoque relacionado ao código Nuntec 9 não cadastrado",
        "Fueling id 7: Veículo/máquina relacionado ao código Nuntec 22 não cadastrado",
        "Fueling id 8: Local de armazenagem relacionado ao código Nuntec 31 não cadastrado",
        "Fueling id 8: Operação relacionada ao código Nuntec 41 não cadastrado"
      }, erro.Message.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
    }

    /// <summary>
    /// Text fields as CTASmart sends them: date as dd/MM/yyyy, time 14:35, a blank hourmeter so the
    /// odometer is used, and a sequence of "9" plus the record id that becomes the origin id.
    /// </summary>
    private static AbastecimentoDTO registro(string id, string data, string combustivel = "1", string veiculo = "200", string posto = "300", string motorista = "500") => new AbastecimentoDTO
    {
      Id = id, Sequencial = "9" + id, DataFim = data, HoraFim = "14:35", Horimetro = " ", Odometro = "8800.5", Volume = "61.25",
      Combustivel = new AbastecimentoDTO.CombustivelDTO { Id = combustivel },
      Veiculo = new AbastecimentoDTO.CadastroDTO { Codigo = veiculo },
      Posto = new AbastecimentoDTO.CadastroDTO { Codigo = posto },
      Motorista = new AbastecimentoDTO.CadastroDTO { Codigo = motorista }
    };

    [Fact]
    public void CTASmart_importa_os_registros_e_devolve_a_situacao_de_cada_um()
    {
      // Driver 999 is unknown, which leaves the operator null instead of failing the record; this
      // record's hourmeter replaces the odometer.
      var comHorimetro = registro("3", "12/03/2026", motorista: "999");
      comHorimetro.Horimetro = "350.7";
      var envelope = new AbastecimentosEnvelopeDTO();
      // Record 2 has no end date and is dropped without a status, which is why six situations come
      // back for seven records.
      envelope.AbastecimentosResponse.Abastecimentos.AddRange(new[]
      {
        registro("1", "11/03/2026"), comHorimetro, registro("2", null),
        registro("4", "01/03/2025"), registro("5", "13/03/2026", combustivel: "2"),
        registro("6", "13/03/2026", veiculo: "201"), registro("7", "13/03/2026", posto: "301")
      });

      var abastecimentos = new AbastecimentoDeCombustivelBuilder(repositorio).Build(envelope);

      // Only records 1 and 3 become movements, with origin ids 91 and 93.
      Assert.Equal(new[] { 91, 93 }, abastecimentos.Select(a => a.IdOrigem));
      var primeiro = abastecimentos[0];
      Assert.Equal(new DateTime(2026, 3, 11, 14, 35, 0), primeiro.DataEHora);
      Assert.Equal(new DateTime(2026, 3, 11), primeiro.DataReferencia);
      // Unlike Nuntec, CTASmart meter readings keep their decimals and the volume stays positive.
      Assert.Equal(new[] { 8800.5M, 350.7M }, abastecimentos.Select(a => a.HorimetroOdometro));
      Assert.Equal(61.25M, primeiro.Quantidade);
      Assert.Equal(new int?[] { 500, null }, abastecimentos.Select(a => a.IdOperador));
      Assert.Equal(new[] { 26, 100, 200, 300, 5 }, new[] { primeiro.IdAnoAgricola, primeiro.IdItemDeEstoque, primeiro.IdItemDeImobilizado, primeiro.IdLocalDeArmazenagem, primeiro.IdUsuario });
      Assert.Equal("CTASmart", primeiro.Origem);

      // Statuses are read back from the envelope's payload, keyed by record id.
      var situacoes = envelope.AbastecimentosPayload.Abastecimentos.ToDictionary(s => s.Id);
      Assert.Equal(6, situacoes.Count);
      Assert.Equal(new[] { "SUCESSO", "SUCESSO" }, new[] { situacoes["1"].Status, situacoes["3"].Status });
      // Records that fail a lookup stay PENDENTE with a reason naming the CTA code, including
      // asset 201, which exists but is not flagged as consuming fuel.
      Assert.All(new[] { "4", "5", "6", "7" }, id => Assert.Equal("PENDENTE", situacoes[id].Status));
      Assert.Equal("Abastecimento id 4: Ano exercício relativo a 01/03/2025 não cadastrado", situacoes["4"].MotivoErro);
      Assert.Equal("Abastecimento id 5: Item de estoque relacionado ao código CTA 2 não cadastrado", situacoes["5"].MotivoErro);
      Assert.Equal("Abastecimento id 6: Veículo/máquina relacionado ao código CTA 201 não cadastrado", situacoes["6"].MotivoErro);
      Assert.Equal("Abastecimento id 7: Local de armazenagem relacionado ao código CTA 301 não cadastrado", situacoes["7"].MotivoErro);
    }
  }
}
