using Xunit;

// 에이전트 테스트는 정적 AppConfig, 작업 폴더의 data.db3 및 포트를 함께 쓰므로 차례로 실행한다.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
